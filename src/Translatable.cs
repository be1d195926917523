/*
 * Fills TextMesh or UI Text labels with SmartLocalization strings and picks the startup language
 * once per run. Init chooses the supported system language when no language is stored, and English
 * otherwise. OnEnable then writes the text for Key, preferring a UI Text on the same object over
 * the TextMesh. The static helpers translate keys on demand, optionally upper-cased, without
 * changing any component's state.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

[RequireComponent(typeof(TextMesh))]
public class Translatable: MonoBehaviour {

    private TextMesh translatedText;
	private Text translatedTextUI;
	/// <summary>
	/// An empty Key leaves the existing text unchanged on enable.
	/// </summary>
	public string Key = string.Empty;

	/// <summary>
	/// Static, so the language selection runs only once per session across all instances.
	/// </summary>
	private static bool initialized = false;

	public string AdditionalText{ get; set;}

    public static void Init ()
	{
		if (!initialized) {
			initialized = true;
			SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage ();
			if (systemLanguage != null) {
				// A stored language is kept; only an empty one is replaced.
				if (BellariaUtils.GetLanguageString () == string.Empty) {
					if (BellariaUtils.IsLanguageSupported (systemLanguage.languageCode)) {
						BellariaUtils.SetLanguage (systemLanguage.languageCode);
					} else {
						BellariaUtils.SetLanguage ("en");
					}
				}
			} else {
				// When the library reports no supported system language, English is set even if a
				// language was stored.
				BellariaUtils.SetLanguage ("en");
			}
		}
	}

	/// <summary>
	/// Runs the language setup and an immediate refresh, for objects that need their text before
	/// their next enable.
	/// </summary>
	public void DoInit ()
	{
		Init ();
		OnEnable();
	}
	
	// Use this for initialization
	void OnEnable ()
	{
		// A UI Text takes priority; the required TextMesh is used only when no Text exists.
		if (gameObject.GetComponent<Text> () == null) {
			translatedText = gameObject.GetComponent<TextMesh> ();
			if (translatedText != null && Key != string.Empty) {
				translatedText.text = LanguageManager.Instance.GetTextValue (Key);
			}
		} 
		else 
		{
			translatedTextUI = gameObject.GetComponent<Text> ();
			if (translatedTextUI != null && Key != string.Empty) {
				translatedTextUI.text = LanguageManager.Instance.GetTextValue (Key);
			}
		}
	}

	public static void SetTranslation(TextMesh textMesh, string key, bool upperCase = false)
	{
		string formattedString = string.Empty;
		if (upperCase) {
			formattedString = LanguageManager.Instance.GetTextValue (key).ToUpper();
		} else {
			formattedString = LanguageManager.Instance.GetTextValue (key);
		}

		// With a null textMesh nothing is written, although the lookup still runs.
		if (textMesh != null && textMesh.gameObject.GetComponent<Text> () == null) {
			textMesh.text = formattedString;
			return;
		} 
		else
		if (textMesh != null && textMesh.gameObject.GetComponent<Text> () != null) 
		{
			textMesh.gameObject.GetComponent<Text> ().text = formattedString;
		}
	}

	/// <summary>
	/// Only changes Key, and upper-cases the key rather than the text; the displayed text changes
	/// on the next OnEnable or DoInit.
	/// </summary>
	public static void SetTranslation(GameObject go, string key, bool upperCase = false)
	{
		if (go != null && go.GetComponent<Translatable> () != null) {
			if(upperCase)
				go.GetComponent<Translatable> ().Key = key.ToUpper ();
			else
				go.GetComponent<Translatable> ().Key = key;
		}
	}

    public static string GetTranslation(string key, bool upperCase = false)
    {
		if (upperCase) {
			return LanguageManager.Instance.GetTextValue(key).ToUpper();
		} else {
			return LanguageManager.Instance.GetTextValue(key);
		}
    }

    public static string GetTranslation(string key, string parameter, bool upperCase = false)
    {
		string formattedString = string.Empty;
		if (upperCase)
		{
			formattedString = LanguageManager.Instance.GetTextValue (key).Replace("{parameter}", parameter).ToUpper();
		} 
		else 
		{
			formattedString = LanguageManager.Instance.GetTextValue (key);
		}
		// Every literal {parameter} placeholder is replaced, so "Level {parameter}" with "5"
		// becomes "Level 5".
		string formattedParameter = formattedString.Replace("{parameter}", parameter);
		return formattedParameter;
    }

    public void ChangeText(string key, bool upperCase = false)
    {
		string value = string.Empty;

		if (upperCase)
		{
			value = LanguageManager.Instance.GetTextValue(key).ToUpper();
		} 
		else
		{
			value = LanguageManager.Instance.GetTextValue (key);
		}

		// Components are fetched lazily, because ChangeText may run before OnEnable has cached
		// them.
		if (gameObject.GetComponent<Text> () == null) {
			if (translatedText == null) {
				translatedText = gameObject.GetComponent<TextMesh> ();
			}
			translatedText.text = value;
			
		} 
		else 
		{
			if (translatedTextUI == null) {
				translatedTextUI = gameObject.GetComponent<Text> ();
			}
			translatedTextUI.text = value;
		}



    }

    void Update () {
	
	}
}
