/*
 * Damages one wheel from hard hits and external calls, stepping its sprite, joint anchor and
 * collider radius through the stages in the tire's TireGraphics. The tire is detached when health
 * runs out or a hit is severe. Collisions with objects carrying the tire's own tag are measured by
 * relative speed, and the breaking flag lets only one damage pass run per window. Each pass may
 * drop a hubcap once and asks a BrokenPartDispenser, if one is present, for debris.
 */
using UnityEngine;
using System.Collections;

public class TireBreaker: MonoBehaviour
{
	/// <summary>
	/// Set when a damage pass starts and cleared by resetBreaking after a delay.
	/// </summary>
	private bool breaking;
	private bool hubcapReleased;

	/// <summary>
	/// The stage index only moves forward, because each scan starts from it.
	/// </summary>
	private int currentPartIndex;
	private int partsCount;

    public int DestructionLimit = 15;
	public int BadDestructionLimitOffset = 40;
	public float DestructionWait = .1f;
	public float Health = 100f;
	public float DamageDivider = 1f;
	public float GoodLandingDamageDivider = 4f;

	public GameObject tire;
	public GameObject hubcapPrefab;

	private TireGraphics tireSprites;
	private SpriteRenderer spriteRenderer;
	private CircleCollider2D wheelCollider;

	private string tireTagToCollider;

	private BrokenPartDispenser partDispenser;
	private SpriteRenderer loosingObjectSprite;

	private void Start()
	{
		spriteRenderer = tire.GetComponent<SpriteRenderer> ();
		wheelCollider = tire.GetComponent<CircleCollider2D> ();
		tireSprites = tire.GetComponent<TireGraphics> ();
		tireTagToCollider  = tire.tag;
		partDispenser = GetComponent<BrokenPartDispenser> ();
		// Every damage pass uses these cached references, so Start must have run first.
		partsCount = tireSprites.WheelVariations.Length;
	}

	/// <summary>
	/// Applies damage outside collisions; the flag is cleared after half of DestructionWait and
	/// again by the damage pass itself.
	/// </summary>
	public void ExternalDamageDealer(float damage)
	{
		if(
			breaking == false
			)
		{
			breaking = true;
			StartCoroutine(resetBreaking (DestructionWait/2));
			StartCoroutine (WheelDamageDealer(damage, 0.03f, false));
		}
	}


	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.collider.tag == this.tireTagToCollider && !BoosterHandler.immortalityShortTerm) {

			// Example: a relative speed of 30 with no reducer gives an impact of 30, which is
			// above the default limit of 15 but below 55, so the wheel takes damage without
			// detaching.
			float impact = collision.relativeVelocity.magnitude - BoosterHandler.damageReducer;

			if (
				breaking == false
                && impact > DestructionLimit
				)
			{			
				breaking = true;

				if (impact > DestructionLimit + BadDestructionLimitOffset) {
					StartCoroutine (WheelDamageDealer(impact, 0.03f, true));
				} else {
					StartCoroutine (WheelDamageDealer(impact, 0.03f, false));
				}


			}

		}
	}

	/// <summary>
	/// Applies damage after a short delay and updates the wheel stage. Landing on both tires cuts
	/// damage to a quarter by default and cancels detaching, so 60 becomes 15.
	/// </summary>
	private IEnumerator WheelDamageDealer(float damage, float delayTime, bool releaseTire) 
	{
		yield return new WaitForSeconds(delayTime);	

		StartCoroutine(resetBreaking (DestructionWait));

		if (CarInfo.rearTireLanded && CarInfo.frontTireLanded)
		{
			damage /= GoodLandingDamageDivider;
			releaseTire = false;
		}

		Health -= damage / DamageDivider;

		if (Health >= 0) 
		{
			// The loop has no break, so every later row whose threshold exceeds health is applied
			// in turn and the last match stays current; with thresholds 80, 50, 20 and health 40,
			// rows 0 then 1 are applied.
			for (int i = currentPartIndex; i < partsCount; ++i) 
			{
				if (Health < tireSprites.WheelVariations [i].damage) 
				{
					currentPartIndex = i;

					spriteRenderer.sprite = tireSprites.WheelVariations [currentPartIndex].sprite;

					JointBreaker.instance.TranslateJointAnchor (tireSprites.WheelVariations [currentPartIndex].JointAnchor, this.tireTagToCollider);

					wheelCollider.radius = tireSprites.WheelVariations [currentPartIndex].colliderRadius;

					if (!hubcapReleased) 
					{
						ReleaseHubcap ();
					}
				}
			}

			if (releaseTire)
			{
				ReleaseTire ();
			}
            
        } 
		else 
		{
			// Negative health always detaches the tire.
			ReleaseTire ();
		}

		if (partDispenser) 
		{
			// Receives the damage after the landing reduction.
			partDispenser.SpawnBrokenPart (damage, this.transform.position, true);
		}
	}

	/// <summary>
	/// Breaks the wheel joint, unparents the tire and disables this object's circle collider; the
	/// tire also catches fire while the motor is burning.
	/// </summary>
	private void ReleaseTire()
	{
		if (tire) 
		{
            JointBreaker.instance.DisableJoint(this.tireTagToCollider);
                        
			tire.transform.parent = null;

			GetComponent<CircleCollider2D>().enabled = false;

			if (MotorBreaker.instance.Fireing)
			{
                tire.GetComponent<Tire>().IgniteFire();
			}
		}
	}

	private void ReleaseHubcap()
	{
		// Fires half the time, and only for stages that allow it; once a hubcap is released, no
		// more spawn.
		if(tireSprites.WheelVariations[currentPartIndex].releaseHubcap && Random.value > .5)
		{
			GameObject hubcap = Instantiate (hubcapPrefab, tire.transform.position, Quaternion.identity) as GameObject;

			Rigidbody2D rigi = hubcap.GetComponent<Rigidbody2D> ();

			Vector2 _force = Vector2.right * Random.Range(.1f, 2f) + Vector2.up * Random.Range(.9f, 1.1f);
			// Scaling by the tire's x velocity flips the push with the direction of travel and
			// makes it zero when the tire is still.
			_force *= rigi.mass * tire.GetComponent<Rigidbody2D> ().velocity.x;

			rigi.AddForce (_force, ForceMode2D.Impulse);
			rigi.AddTorque(Random.Range(-10, -20) * tire.GetComponent<Rigidbody2D> ().velocity.x);
			
			hubcapReleased = true;

			loosingObjectSprite = hubcap.GetComponentInChildren<SpriteRenderer>();
		}


	}

	private IEnumerator resetBreaking(float seconds)
	{
        yield return new WaitForSeconds(seconds);
		breaking = false;
	}
}
