/*
 * Wraps a score update's SQLResponse without parsing its text.
 */
using UnityEngine;

namespace PHP {
	public class UpdateScoreResponse {
		public SQLResponse SQLResponse;
		public UpdateScoreResponse(SQLResponse sqlResponse) {
			this.SQLResponse = sqlResponse;
		}
	}
}
