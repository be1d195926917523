/*
 * Detects when the AI car's body is airborne. Each terrain collision zeroes bodyAirTime and clears
 * the shared AiCarInfo air flags. Every 0.15 s a downward ray sets isBodyAir when terrain or board
 * lies more than 1.5 units below.
 */
using UnityEngine;


public class AiCarBody : MonoBehaviour {
	float bodyAirTime;
	Transform myTransform;
	/// <summary>
	/// When set, the object only exists to hold HitParticle; air tracking stays off.
	/// </summary>
	public bool OnlyParticleSpawner;
	public ParticleSystem HitParticle;

	void Start(){
		myTransform = transform;
		if(!OnlyParticleSpawner)
			InvokeRepeating("RayCast",0,0.15f);
	}
	
	void Update(){
		if(!OnlyParticleSpawner)
			bodyAirTime += Time.deltaTime;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(!OnlyParticleSpawner){
		if(coll.gameObject.CompareTag("terrain")){
			bodyAirTime = 0.0f;
			AiCarInfo.isAir = false;
			AiCarInfo.isBodyAir = false;
		}
		}
	}

	void RayCast(){
		RaycastHit2D[] hits = Physics2D.RaycastAll(myTransform.position,Vector2.down);

		for(int i = 0; i < hits.Length; i++){
			if(hits[i].collider != null){
				if(hits[i].collider.CompareTag("terrain") || hits[i].collider.CompareTag("board")){
					float dist = Vector2.Distance(hits[i].point,myTransform.position);
					// The 0.05 s air-time floor keeps a ray cast right after landing from flagging
					// the body airborne again.
					if(dist > 1.5f && bodyAirTime > 0.05f)
						AiCarInfo.isBodyAir = true;
				}
			}
		}
	}
}
