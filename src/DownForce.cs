using UnityEngine;

public class DownForce : MonoBehaviour
{

	public Rigidbody2D TargetRigidbody;
	public float downForce = 10;

    // Use this for initialization
    private void Start ()
	    {
		    if (TargetRigidbody == null) {
			    TargetRigidbody = GetComponent<Rigidbody2D>();
		    }
	    }

    // Update is called once per frame
    private void FixedUpdate()
	    {
		    // only add downforce while the car is on the ground
		    if (CarInfo.isAir == false && CarInfo.airTime < 0.05f)
		    {
			    // get the car's velocity along the x axis
			    float xAxis = TargetRigidbody.velocity.x;

			    // calculate how much down force should be exerted on the car
			    TargetRigidbody.AddForce(-transform.up * Mathf.Abs(xAxis) * downForce * 0.05f * BoosterHandler.downforceBoost);
		    }
	    }
}
