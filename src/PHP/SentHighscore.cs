/*
 * A Highscore plus the level and episode it belongs to.
 */
namespace PHP {
	public class SentHighscore:Highscore {
			
		public int Level {
			get;
			set;
		}
		    
		public int EpisodeId {
		    get;
		    set;
		}
	}
}
