using UnityEngine;

/// <summary>
/// Root of a collectable box. Sent ahead of the player when its box is collected or left behind,
/// and the box drops again under its parachute.
/// </summary>
public class ReusableBox : ReusableItem {

	private CollectableBox box;
	private Collider2D boxCollider;

	// Distances in meters, from the level
	private float spawnDistance;					// Teleport here when collected or this far behind
	private float randomXAdded;
	private float randomYAdded;

	private void Start () {
		if(Player == null){
			Player = FindObjectOfType<Car>().transform;
		}
		box = this.GetComponentInChildren<CollectableBox>();
		boxCollider = box.GetComponent<Collider2D>();

		EccuGenerator level = EccuGenerator.instance;
		bool spawn;
		if(box is Prizebox){
			spawn = level.SpawnGiftBox;
			spawnDistance = level.GiftBoxSpawnDistance;
			firstBoxSpawnDistance = level.FirstGiftBoxSpawnDistance;
			firstBoxSpawned = false;
		}else if(box is Boosterbox){
			spawn = level.SpawnBoosterBox;
			spawnDistance = level.BoosterBoxSpawnDistance;
		}else{
			spawn = level.SpawnTool;
			spawnDistance = level.ToolSpawnDistance;
			randomXAdded = level.ToolRandomXAddedSpawning;
		}
		randomYAdded = level.BoxRandomMaxYAddedSpawning;

		if(spawn){
			InvokeRepeating("CheckDistance", 0.0f, 0.5f);
		}else{
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Checks box distance from player. A collected box goes once its parachute, if it has one, is gone.
	/// </summary>
	private void CheckDistance(){
		if(GameManager.LevelStarted){
			if(!firstBoxSpawned){
				firstBoxSpawned = true;
				DropAhead(firstBoxSpawnDistance);
			}else if((!boxCollider.enabled && (!box.Parachute || !box.Parachute.activeSelf)) || box.transform.position.x - Player.position.x < -spawnDistance){
				DropAhead(spawnDistance + Random.Range(0f, randomXAdded));
			}
		}
	}

	/// <summary>
	/// Sets the root onto the ground ahead of the player, up to the random height higher, and
	/// drops the box again.
	/// </summary>
	void DropAhead(float distance){
		offset = Random.Range(0f, randomYAdded);
		this.transform.position = new Vector2(Player.position.x + distance, 0f);
		CheckPositionOK("collectablebox");
		box.Reset();
		if(box.Parachute){
			box.Parachute.GetComponent<ToolboxParachute>().Reset();
		}
	}
}
