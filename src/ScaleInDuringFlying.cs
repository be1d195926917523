/*
 * Grows the object from initialScale to maxScale over two seconds each time it starts or is
 * re-enabled, with the z scale held at 0.
 */
using UnityEngine;
using System.Collections;

public class ScaleInDuringFlying : MonoBehaviour {

	public float initialScale = 0.2f;
	public float maxScale = 2f;

	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3 (initialScale, initialScale, 0f);
		StartCoroutine ("ScaleIn");
	}


	void OnEnable(){
		transform.localScale = new Vector3 (initialScale, initialScale, 0f);
		StartCoroutine ("ScaleIn");
	}

	IEnumerator ScaleIn(){
		float duration = 2f;
		float currentTime = 0f;

		float scaleMultiplier = 0;
		while(currentTime < duration){
			// At 1 s of the 2 s, for example, the scale is 0.2 + 1.8 × 0.5 = 1.1.
			scaleMultiplier = Mathf.Lerp (initialScale, maxScale, currentTime / duration);
			transform.localScale = new Vector3(scaleMultiplier, scaleMultiplier, 0f);
			currentTime += Time.deltaTime;
			yield return null;
		}
	}
}
