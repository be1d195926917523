/*
 * Talks to the score server with Unity WWW GET requests. UpdateScores and GetScores build a query
 * string and run PHPCall as a nested coroutine. They wrap its SQLResponse in a HighscoreResponse
 * and pass it to the callback. PHPCall waits on the request, reissues it after an error, and maps
 * the body to an SQLResponse. CurrentWWWRequest is a single field shared by every call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PHP;
using System.Text;

namespace PHP {
	public class PHPManager:MonoBehaviour {
		
		const string url = "http://scores.example/bob/data.php?";

		private static PHPManager _instance;
		
		/// <summary>
		/// Lazily finds the scene's PHPManager on first access.
		/// </summary>
		public static PHPManager instance{
			get{
				if(_instance == null)
					_instance = GameObject.FindObjectOfType<PHPManager>();
				return _instance;
			}
		}

		WWW CurrentWWWRequest;

		public delegate void GetScoresCallback(HighscoreResponse response);
		public delegate void UpdateScoreCallback(HighscoreResponse response);
		
		public IEnumerator UpdateScores(string userId, int score, int level, int episode, string name, UpdateScoreCallback cb) {
			StringBuilder sb = new StringBuilder();
			SQLResponse sqlResponse = new SQLResponse();
			
			sb.Append("function=Update");
			// Text fields are URL-escaped; integers are appended as-is.
			sb.Append("&userid=" + WWW.EscapeURL(userId));
			sb.Append("&score=" + score);
			sb.Append("&level=" + level);
			sb.Append("&name=" + WWW.EscapeURL(name));
			sb.Append("&episodeid=" + episode);
			
			string tempUrl = (url + sb.ToString());
			// Waits for PHPCall to finish; the lambda captures its SQLResponse.
			yield return StartCoroutine(PHPCall(tempUrl, value => {sqlResponse = value;}));

			HighscoreResponse scoreResponse = new HighscoreResponse(sqlResponse);
			// The callback runs even on failure, with Succeeded false.
			cb(scoreResponse);
		}
		
		public IEnumerator GetScores(string userId, int level, int episode, GetScoresCallback cb) {
			StringBuilder sb = new StringBuilder();
			SQLResponse sqlResponse = new SQLResponse();
			
			sb.Append("function=GetScores");
			sb.Append("&userid=" + WWW.EscapeURL(userId));
			sb.Append("&episodeid=" + episode);
			sb.Append("&level=" + level);
			
			string tempUrl = (url + sb.ToString());
			yield return StartCoroutine(PHPCall(tempUrl, value => {sqlResponse = value;}));

			HighscoreResponse highscoreResponse = new HighscoreResponse(sqlResponse);			
			cb(highscoreResponse);
		}

		private IEnumerator PHPCall(string url, Action<SQLResponse> result){
			// The first error window is 0.5 s; each reissue resets it to 1.5 s.
			float connectionTimer = 0.5f;
			int connectionAttempts = 0;
			bool connectionFailed = false;
			bool isDoneReally = false;
			SQLResponse sqlResponse = new SQLResponse();

			CurrentWWWRequest = new WWW(url);

			if(CurrentWWWRequest != null){
				//Yield until done
				yield return CurrentWWWRequest; 
			
				//Loop until approved done
				while(!isDoneReally){
					// An error makes the loop wait frame by frame until the timer expires, then it
					// disposes and reissues the request. The third expiry gives up with
					// connectionFailed. Once a request without error reports isDone, the loop
					// ends.
					connectionTimer -= Time.deltaTime;
					if(connectionTimer < 0){
						connectionAttempts++;
						connectionTimer = 1.5f;

						if(connectionAttempts == 3){
							connectionAttempts = 0;
							connectionFailed = true;
							break;
						}else{
							CurrentWWWRequest.Dispose();
							CurrentWWWRequest = null;
							CurrentWWWRequest = new WWW(url);							
						}
					}
					
					if(CurrentWWWRequest != null && CurrentWWWRequest.error != null){
						yield return null;
					}else{
						yield return CurrentWWWRequest;
					
						if(CurrentWWWRequest != null && CurrentWWWRequest.isDone){
							isDoneReally = true;
							connectionFailed = false;
						}
					}
					
				}
			
			// Server bodies "0", "1" and "-1" map to fixed codes. Any other non-empty body, such
			// as score JSON, is passed through as Response.
			if(connectionFailed == false && CurrentWWWRequest.isDone == true && CurrentWWWRequest.text != string.Empty){
				switch (CurrentWWWRequest.text) {
					case "0":
					sqlResponse.Code = SQLResponse.SQLCode.RowUpdated;
					sqlResponse.Succeeded = true;
					sqlResponse.Text = "Row updated";
					break;
					
					case "1":
					sqlResponse.Code = SQLResponse.SQLCode.RowAdded;
					sqlResponse.Succeeded = true;
					sqlResponse.Text = "Row added";
					break;
					
					case "-1":
					sqlResponse.Code = SQLResponse.SQLCode.Error;
					sqlResponse.Succeeded = false;
					sqlResponse.Text = "SQL query encountered error";
					break;
					
					default:
					sqlResponse.Code = SQLResponse.SQLCode.Response;
					sqlResponse.Succeeded = true;
					sqlResponse.Text = CurrentWWWRequest.text;
					break;
				}
				CurrentWWWRequest.Dispose();
			}else{
				sqlResponse.Succeeded = false;
				sqlResponse.Text = "something went wrong";
			}
		}else{
			sqlResponse.Succeeded = false;
			sqlResponse.Text = "something went awfully wrong";
		}
		// The result is delivered before the request is disposed.
		result (sqlResponse);

		if(CurrentWWWRequest != null){
			CurrentWWWRequest.Dispose();
			CurrentWWWRequest = null;
		}
	}
}
}
