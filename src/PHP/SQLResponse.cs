/*
 * Result of one score-server call: outcome flag, code, and body or message text.
 */
namespace PHP {
	public class SQLResponse {
		public SQLCode Code;
		public bool Succeeded;
		public string Text;
		public string Error;
		
		public enum SQLCode {
			Error = -1,
			RowUpdated = 0,
			RowAdded = 1,
			Response = 2
		};
	}
}
