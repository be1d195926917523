/*
 * Per-wheel air detection for the AI car. The tag chooses front or rear. Terrain or board contact
 * clears that wheel's flag and isAir. Every 0.3 s a downward ray sets the flag when the hit point
 * is over one unit away.
 */
using UnityEngine;

public class AiTire : MonoBehaviour {

	private string currentTire;
	private bool fireIgnited;

	void Start (){
		currentTire = tag;
		InvokeRepeating("RayCast",0,0.3f);
	}

	void OnCollisionEnter2D(Collision2D coll) {
		if(coll.gameObject.CompareTag("terrain") || coll.gameObject.CompareTag("board")){
			AiCarInfo.isAir = false;
			
			switch(currentTire){
				case "AiFrontTire": 
					AiCarInfo.isFrontAir = false;
				break;
				
				case "AiRearTire":
					AiCarInfo.isRearAir = false;
				break;
			}
		}
	}

	void RayCast(){
		
		// The inverted mask excludes the listed layers, Terrain among them. Only colliders on
		// other layers count.
		RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up,Mathf.Infinity, ~LayerMask.GetMask("TransparentFx","Ignore Raycast","Water","UI","Wheel","Frame","Head","Scroll", "Terrain","NPCFrame"));
		
		if(hit.collider != null){
			float distance = Vector2.Distance (hit.point,transform.position);
				switch(currentTire){
				case "AiFrontTire": 
				if(distance > 1f)
					AiCarInfo.isFrontAir = true;
				break;
						
				case "AiRearTire": 
				if(distance > 1f)
					AiCarInfo.isRearAir = true;
				break;
			}
		}
	}

	
}
