/*
 * Shows the newest logged error or exception, with its stack trace, in an on-screen text area
 * until the Close button clears it.
 */
using UnityEngine;

public class ErrorManager : MonoBehaviour {
	private static string formattedError;

	void OnEnable(){
		Application.logMessageReceived += ErrorHandler;
	}

	void OnDisable(){
		Application.logMessageReceived -= ErrorHandler;
	}

	void OnGUI(){
		if(!string.IsNullOrEmpty(formattedError)){
			// While a message is set, the Close button covers the band just below the text area. A
			// click empties the message, so nothing is drawn from the next frame on.
			if (GUI.Button(new Rect(0f,Screen.height*0.5f, Screen.width, Screen.height*0.1f), "Close")) {
				formattedError = string.Empty;
			}
			GUI.TextArea(new Rect(0f,0f, Screen.width, Screen.height*0.5f), formattedError);
		}
	}

	public static void SetErrorMessage(string message, string optionalInfo = "No info"){
		// Each call overwrites the previous message, so only the most recent error is kept.
		formattedError = "Error:\n" + message + "\n\nInfo:\n" + optionalInfo;
	}

	private void ErrorHandler(string logString, string stackTrace, LogType logType){
		if(logType == LogType.Error || logType == LogType.Exception){
			SetErrorMessage(logString, stackTrace);
		}
	}
}
