/*
 * Shows a header and description for three seconds, restarting the timer on each call. It also
 * pins its z position every frame.
 */
using UnityEngine;

public class NotificationBox : MonoBehaviour {

	public TextMesh Header;
	public TextMesh Description;

	/// <summary>
	/// A fixed z depth, applied in LateUpdate after other movement has happened.
	/// </summary>
	private float value = -13f;

	private Transform myTransform;
	
	void Start () {
		myTransform = transform; //Cache only once
	}
	
	public void ShowNotification(string headerText, string descriptionText){
	    if (gameObject.activeSelf==false) {
            gameObject.SetActive(true);
        }
        // Cancelling the pending hide first gives a new notification a full three seconds.
        CancelInvoke("HideNotification");
        Invoke("HideNotification", 3);
		Header.text = headerText;
		Description.text = descriptionText;
	}
	
	void HideNotification(){
        gameObject.SetActive(false);
    }

	void LateUpdate(){
		Vector3 value = new Vector3(myTransform.position.x, myTransform.position.y, this.value);
		myTransform.position = value;
	}
}
