/*
 * Per-wheel tracker that updates the shared CarInfo air and wheelie flags according to its tag,
 * front_tire or rear_tire. Terrain or board collisions clear a wheel's flags. RayCast, every 0.1
 * s, sets a wheel's air flag when terrain lies more than 1 unit below, and marks a wheelie when
 * exactly one wheel is airborne. The wheel is destroyed once it falls below y = 0, checked each
 * second, and it can spawn a fire particle that IgniteFire starts.
 */
using UnityEngine;

public class Tire : MonoBehaviour {

	private string currentTire;

	private bool inAir;

	/// <summary>
	/// Static, so all Tire instances share these values.
	/// </summary>
	private static float rearAirTime;
	private static float frontAirTime;

	private Transform myTransform;

	public GameObject FireParticle;
	private bool fireIgnited;

	// Use this for initialization
	private void Start () {

		myTransform = transform;

		currentTire = this.tag;

		InvokeRepeating("RayCast", 0f, 0.1f);
		InvokeRepeating("DestroyOutOfUniversum", 1, 1);

		if(FireParticle)
		{
			// Named SmallFire so IgniteFire can find it as a child.
			var smallWheelFire = Instantiate (FireParticle, new Vector2(transform.position.x, transform.position.y), Quaternion.identity) as GameObject;
			smallWheelFire.transform.SetParent (transform);
			smallWheelFire.name = "SmallFire";
		}
	}

	private void DestroyOutOfUniversum ()
	{
		if (myTransform.position.y < 0) {
			Destroy (gameObject);
		}
	}

   void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.gameObject.CompareTag ("terrain") || coll.gameObject.CompareTag ("board")) {
			CarInfo.isAir = false;
			switch(currentTire){
			case "front_tire":
				frontAirTime = 0;
				CarInfo.isWheeling = false;
				CarInfo.isFrontAir = false;
				break;
			case "rear_tire":
				rearAirTime = 0f;
				CarInfo.isRearWheeling = false;
				CarInfo.isRearAir = false;
				break;
			}
		}
	}

	private void RayCast () {
			var hit = Physics2D.Raycast (transform.position, -Vector2.up, Mathf.Infinity, LayerMask.GetMask("Default"));
			if (hit.collider != null && hit.collider.CompareTag("terrain")) {
					var distance = Vector2.Distance (hit.point, transform.position);
					switch(currentTire){
					case "front_tire":
						if (distance > 1f) {
							CarInfo.isFrontAir = true;
						}
						break;
					case "rear_tire":
						if (distance > 1f) {
							CarInfo.isRearAir = true;
						}
						break;
					}
					// Wheelie flags are only set here and only cleared on collision; front
					// airborne with the rear down marks isWheeling.
					if (CarInfo.isFrontAir && !CarInfo.isRearAir) {
							CarInfo.isWheeling = true;
					} else if (!CarInfo.isFrontAir && CarInfo.isRearAir) {
							CarInfo.isRearWheeling = true;
					}
			}
	}

	public void IgniteFire()
	{
		if (!fireIgnited) {
			fireIgnited = true;
			if(FireParticle)
			{
				transform.FindChild("SmallFire").GetComponent<ParticleSystem>().Play();			
			}
		}
	}
}
