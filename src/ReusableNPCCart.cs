/*
 * Keeps one pooled NPC car near the player. Start caches the player, the car's sprites, colliders
 * and rigidbodies and its Base child, then polls CheckDistance twice a second. A car left far
 * behind is moved ahead of the player, grounded on the terrain, shifted off any collectable box
 * and re-enabled. A car that runs too far ahead is pushed back. HideCar turns the parts off
 * without deactivating the object.
 */
using UnityEngine;

/// <summary>
/// NPC car. Recycled when player goes too fast or way behind.
/// </summary>
[System.Serializable]
public class ReusableNPCCart : ReusableItem {

	private SpriteRenderer[] sprites;				// Sprites
	private Rigidbody2D[] rb;
	private Rigidbody2D baseRb;
	private Collider2D[] colliders;

	private Transform BaseTransform;

	// Distances in meters
	private float spawnDistance = 200f;				// Teleport here is player goes too fast
	private float metersBehindToDisable = 200f;		// Disable cart if behind certain meters
	private float tooFarFarAway = 280f;				// Too far away, make it faster
	

	private void Start () {
		offset = 10f;

		if(Player == null){
			Player = FindObjectOfType<Car>().transform;
		}
		if(sprites == null){
			sprites = this.GetComponentsInChildren<SpriteRenderer>();
		}

		if(rb == null){
			rb = this.GetComponentsInChildren<Rigidbody2D>();
			baseRb = this.GetComponentInChildren<Rigidbody2D>();
		}

		if(colliders == null){
			colliders = this.GetComponentsInChildren<Collider2D>();
		}

		BaseTransform = this.transform.FindChild("Base");

		InvokeRepeating("CheckDistance", 0.0f, 0.5f);
	}

	/// <summary>
	/// Checks cart distance from player.
	/// </summary>
	private void CheckDistance(){
		if(GameManager.LevelStarted){
			// Example: with the player at x 1000 and the base at x 790 the difference is -210,
			// past -200, so the car is placed at x 1200, y 0.
			if(BaseTransform.position.x - Player.position.x < -spawnDistance){
				this.transform.position = new Vector2(Player.position.x + spawnDistance, 0f);
				// The car is grounded and moved off any collectable box before its parts are
				// re-enabled.
				CheckCarPosition("collectablebox");
				ResetCar();
			}else{
				if(this.gameObject.activeSelf){
					if((Player.position - BaseTransform.position).x > metersBehindToDisable){
						HideCar();
						return;
					}
				}

				if (BaseTransform.position.x - Player.position.x > tooFarFarAway) {
					// A car more than 280 m ahead gets an impulse of 500 to the left and 150 up,
					// pushing it back toward the player. The push repeats on every poll while the
					// car stays that far ahead.
					baseRb.AddForce ((Vector2.left) * 500f + Vector2.up * 150f, ForceMode2D.Impulse);
				}
			}
		}
	}
	private void CheckCarPosition(string overlappingTag){

		UpdateNPCPosition(this.gameObject.layer);

		// CheckOverlapping and CheckPositionOK come from ReusableItem. On an overlap the car moves
		// 10 units right, with y reset to 0, before the follow-up check.
		if(CheckOverlapping(overlappingTag, 5f)){
			this.transform.position = new Vector2(this.transform.position.x + 10f, 0f);
			CheckPositionOK(overlappingTag);
		}
	}

	/// <summary>
	/// Updates the NPC position. Changes y value depending on the terrain.
	/// </summary>
	void UpdateNPCPosition(int currentLayer){
		// Layer 2 is Unity's Ignore Raycast layer, so the car's own colliders are skipped while
		// casting. Every exit restores the layer passed in.
		this.gameObject.layer = 2;
		// The upward cast runs first so that a car placed at y 0 below the terrain is lifted onto
		// it. Mask 1 limits hits to the Default layer.
		RaycastHit2D[] rayTwo = Physics2D.RaycastAll (this.transform.position, Vector2.up,Mathf.Infinity,1);
		if (rayTwo.Length > 0){
			for(int i = 0; i < rayTwo.Length; i++){
				if(rayTwo[i].collider.gameObject.name == "New Terrain2D" || rayTwo[i].collider.CompareTag("terrain")){
					// The car sits offset (10) above the hit point; terrain at y 3, for example,
					// puts it at y 13.
					this.transform.position = new Vector2(this.transform.position.x, rayTwo [i].point.y + offset);
					this.gameObject.layer = currentLayer;
					
					return;
				}
			}
		}

		rayTwo = Physics2D.RaycastAll (this.transform.position, -Vector2.up,Mathf.Infinity,1);
		if (rayTwo.Length > 0){
			for(int i = 0; i < rayTwo.Length; i++){
				if(rayTwo[i].collider.gameObject.name == "New Terrain2D" || rayTwo[i].collider.CompareTag("terrain")){
					this.transform.position = new Vector2(this.transform.position.x, rayTwo [i].point.y + offset);
					this.gameObject.layer = currentLayer;
					return;
				}
			}
		}
		this.gameObject.layer = currentLayer;
	}

	/// <summary>
	/// Hides the car.
	/// </summary>
	public void HideCar(){
		if(sprites != null){
			for(int i = 0; i < sprites.Length;i++){
				sprites[i].enabled = false;
			}
		}
		for(int i = 0; i < colliders.Length;i++){
			colliders[i].enabled = false;
		}
		for(int i = 0; i < rb.Length;i++){
			rb[i].isKinematic = true;
		}
	}

	/// <summary>
	/// Resets the car to its original state.
	/// </summary>
	void ResetCar(){
		// Base is snapped back onto the root so that it follows the teleport made in
		// CheckDistance.
		BaseTransform.localRotation = Quaternion.identity;
		BaseTransform.localPosition = Vector2.zero;

		for(int i = 0; i < sprites.Length;i++){
			if(sprites[i]){
				sprites[i].enabled = true;
			}
		}
		for(int i = 0; i < colliders.Length;i++){
			if(colliders[i]) {
				colliders[i].enabled = true;
			}
		}
		for(int i = 0; i < rb.Length;i++){
			rb[i].isKinematic = false;
		}
	}
}
