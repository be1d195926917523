/*
 * Parses leaderboard JSON. JsonUtility cannot read a top-level array, so the JsonCrap wrapper
 * holds the Highscores list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PHP {
	[System.Serializable]
	public class JsonCrap {
    	public List<Highscore> Highscores;
	}
	
	[System.Serializable]
	public class Highscore {
	  public string UserId;
	  public string Rank;
	  public string Name;
	  public string Score;
	}

	public class HighscoreResponse
	{
	    public List<Highscore> Highscores;
	    public SQLResponse SQLResponse;
	
	    public HighscoreResponse(SQLResponse sqlResponse)
	    {
		    if (sqlResponse.Succeeded) {
			   	// Parse failures are only logged. Highscores stays null then, and also when the
			   	// call did not succeed.
			   	try{
					Highscores = JsonUtility.FromJson<JsonCrap>(sqlResponse.Text).Highscores;
			    }
			    catch(System.Exception e){
			    	var errorMessage = e.Message;
			    	Debug.Log(errorMessage);
			    }
		    }
		    this.SQLResponse = sqlResponse;
	    }
	}
}
