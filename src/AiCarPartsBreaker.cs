/*
 * Damages an AI car part on hard terrain hits. The impact's relative speed goes out through the
 * static OnCarPart event, is scaled by Constants.DAMAGE_CONSTANT and subtracted from Health. The
 * sprite then switches to the CarPartsGraphics variation that fits the new Health. The
 * CircleCollider2D eases toward that variation's radius and offset. Optional components add
 * effects: CarBody particles, a BrokenPartDispenser part, and pooled wreckage thrown with an
 * impulse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AiCarPartsBreaker : MonoBehaviour {
	
	/// <summary>
	/// Compared against relative-velocity magnitude; only speeds strictly above it cause damage.
	/// </summary>
	public int DestructionLimit = 15;
	public float DestructionWait = 0.1f;
		
	[Space(10)]
	public float Health = 100;
	
	public bool SpawnParticles;

	private Transform myTransform;
	DynamicPool WreckagePool;
	bool spawningWreckages;

	public delegate void CarPartEventHandler(float force);
	
	public static event CarPartEventHandler OnCarPart;
	
	int currentPartIndex;
	int partsCount;
	CarPartsGraphics partGraphics;
	SpriteRenderer spriteRenderer;
	CircleCollider2D damageCollider;
	Vector2 CollisionPosition = new Vector2(0f,0f);
	BrokenPartDispenser partDispenser;
	CarBody carBody;

	void Start(){
		myTransform = transform;
		if (WreckagePool == null){
			WreckagePool = GameObject.Find("FlyingWreckagePartsPool").GetComponent<DynamicPool>();
		}
		
		if(Health > 100)
			Debug.Log ("HEALTH EI SAA OLLA YLI 100!");
		
		damageCollider = GetComponent<CircleCollider2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		partGraphics = GetComponent<CarPartsGraphics>();
		partDispenser = GetComponent<BrokenPartDispenser>();
		
		// Without CarPartsGraphics, partsCount stays 0 and UpdateGraphics never changes the
		// sprite.
		if(partGraphics)
			partsCount = partGraphics.PartVariations.Length;
		
		if(SpawnParticles){
			carBody = GetComponent<CarBody>();
			// Particles need a CarBody on this object, so the option is switched off here when
			// none exists.
			if(carBody == null)
				SpawnParticles = false;
		}
	}

	void OnCollisionEnter2D(Collision2D collision){
		if (collision.gameObject.CompareTag("terrain")){
			float force = collision.relativeVelocity.magnitude;
			if(force > DestructionLimit){
				// Listeners get every hit above the limit, before damage is applied.
				if(OnCarPart != null)
					OnCarPart(force);
				CollisionPosition = collision.contacts[0].point;
				DamageDealer(force, CollisionPosition);
			}
		}
	}

	void DamageDealer(float damage, Vector2 collisionPosition){
		float damageAccepted = Constants.DAMAGE_CONSTANT * damage;
		Health -= damageAccepted;

		// A hit that drives Health below zero clamps it to 0 and skips particles. The graphics are
		// still updated.
		if(Health >= 0){
			UpdateGraphics(true, true, collisionPosition);
			if(SpawnParticles)
			carBody.ParticlePlayer(collisionPosition);
		}else{
			Health = 0;
			UpdateGraphics(true, true, collisionPosition);
		}
		
		if(partDispenser){
			partDispenser.SpawnBrokenPart(damageAccepted, collisionPosition, true);
			
			// Wreckage needs both a dispenser and more than 10 damage from a single hit.
			if(damageAccepted > 10)
				SpawnWreckageParts(damageAccepted);
		}
	}
	
	void SpawnWreckageParts(float hit){
		GameObject debris =	WreckagePool.nextThing;
		debris.transform.position = myTransform.position;
		Rigidbody2D rb = debris.GetComponent<Rigidbody2D>();
		
		// Sideways push scales with AI speed plus 1, and upward push with the damage. For example,
		// Speed 9 and hit 20 give x in 3..10 and y in 10..16.
		Vector2 randDir = (Vector2.right * (AiCarInfo.Speed+1) * UnityEngine.Random.Range(0.3f, 1f)) + (Vector2.up * hit * UnityEngine.Random.Range(0.5f, 0.8f));
		rb.AddForce(randDir, ForceMode2D.Impulse);
	}

	/// <summary>
	/// With breakCar, picks the variation whose damage value is the smallest one above Health. For
	/// Health 45 and values 80, 50, 30: 80 leaves a gap of 35, 50 leaves 5 and wins, and 30 is not
	/// above 45. Each closer match reassigns the sprite and starts a resize. If no value exceeds
	/// Health, the sprite stays.
	/// </summary>
	void UpdateGraphics(bool breakCar, bool checkIfUnderGround, Vector2 collisionPosition){
		float calculatedHealth = 100f;
		if(breakCar){
			for (int i = 0; i < partsCount; i++){
				int tempDamage = partGraphics.PartVariations[i].damage;
				if(Health < tempDamage && calculatedHealth > tempDamage - Health){
					calculatedHealth = tempDamage - Health;
					currentPartIndex = i;

					spriteRenderer.sprite = partGraphics.PartVariations[currentPartIndex].sprite;
					StartCoroutine(ResizeCollider(damageCollider.radius, partGraphics.PartVariations[currentPartIndex].colliderRadius, damageCollider.offset, partGraphics.PartVariations[currentPartIndex].colliderOffset));
				}
			}
		}else{
			for (int i = 0; i < partsCount; i++){
				int tempDamage = partGraphics.PartVariations[i].damage;
				if(Health >= tempDamage && calculatedHealth > Health - tempDamage){
					calculatedHealth = Health - tempDamage;
					currentPartIndex = i;

					spriteRenderer.sprite = partGraphics.PartVariations[currentPartIndex].sprite;
					StartCoroutine(ResizeCollider(damageCollider.radius, partGraphics.PartVariations[currentPartIndex].colliderRadius, damageCollider.offset, partGraphics.PartVariations[currentPartIndex].colliderOffset));
				}
			}
		}
	}

	/// <summary>
	/// Each frame lerps the radius and offset with t = elapsed / DestructionWait, then sets the
	/// exact target. If DestructionWait is 0 or less, the target applies at once.
	/// </summary>
	IEnumerator ResizeCollider(float startRadius, float targetRadius, Vector2 startOffset, Vector2 targetOffset){
		var timex = 0.0f;
		var currentTime = 0.0f;
		float radius = 0f;
		while (currentTime < DestructionWait) {
			timex = currentTime/DestructionWait;
			radius = Mathf.Lerp(startRadius, targetRadius, timex);

			Vector2 offsetPos = Vector2.Lerp(startOffset, targetOffset, timex);

			damageCollider.radius = radius;
			damageCollider.offset = offsetPos;

			// update the current time
			currentTime += Time.deltaTime;


			// wait a frame and return to the while loop
			yield return null;
		}
		damageCollider.radius = targetRadius;
		damageCollider.offset = targetOffset;
	yield break;
	}

	/// <summary>
	/// Casts upward from the contact point and logs the name when terrain is hit. The drawn rays
	/// stay visible for ten seconds.
	/// </summary>
	void CheckIfUnderGround(Vector2 collisionPosition){
		print (transform.position + " "+ damageCollider.transform.position +" "+ collisionPosition);
		RaycastHit2D grounded2 = Physics2D.Raycast(collisionPosition, Vector2.up*10);
		Debug.DrawRay (collisionPosition, Vector2.up*10, Color.green, 10);

		if(grounded2.collider != null){
			if(grounded2.collider.gameObject.name == "New Terrain2D" || grounded2.collider.CompareTag("terrain")){
				Debug.DrawRay(collisionPosition, Vector2.up, Color.red, 10);
				print ("LÄPI MAASTA " + grounded2.collider.gameObject.name);
			}
		}
	}

	IEnumerator resetWreckageSpawning(float seconds){
		yield return new WaitForSeconds(seconds);
		spawningWreckages = false;
	}
}
