using UnityEngine;
using UnityEngine.UI;

public class VersionNumber : MonoBehaviour {

	void OnEnable () {
        Text text = GetComponent<Text>();
        text.text = "Version " + "1.0.0";
    }
}
