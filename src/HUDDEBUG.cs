/*
 * Copies the public text string onto the GUIText of the same GameObject every frame and is
 * reachable through a lazily found static instance. If no GUIText exists, it disables itself on
 * Start so Update never runs.
 */
using UnityEngine;

public class HUDDEBUG : MonoBehaviour {

    private static HUDDEBUG _instance;
    public static HUDDEBUG instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HUDDEBUG>();
            }

            return _instance;
        }
    }

    public string text;

	// Use this for initialization
	void Start () {
	
		if(!GetComponent<GUIText>())
		{
			enabled = false;
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {

        string updatedText = string.Format("{0:F2}", text); 

        GetComponent<GUIText>().text = updatedText;

	}
}
