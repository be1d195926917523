/*
 * Spawns a flying obstacle ahead of the player on a repeating timer. Each time, it picks at random
 * among the configured variations whose distance threshold the car has already passed. Each spawn
 * takes an object from the DynamicPool on the same GameObject, sets its sprite and scale, copies
 * the chosen Row's physics settings into an Obstacle value and hands that to the object's
 * FlyingObstacle component. Nothing spawns while the terrain generator is drawing flat terrain.
 * Passing each further 100 meters shortens the interval by 5 percent, down to a floor of 0.5
 * seconds, by restarting the repeating invoke.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyingObstaclesDispenser : MonoBehaviour
{

	private Transform Player;
	public float obstacleSpawnInterval = 1f;

	/// <summary>
	/// Each Row is one obstacle type, and distanceLimit is the metersTravelled value from which it
	/// can be chosen.
	/// </summary>
	public Row[] ObstacleVariations = new Row[3];

	[System.Serializable]
	public class Row
	{
	    public Sprite sprite;
		public float distanceLimit;

		public Vector2 spriteScale = Vector2.one;
		public float mass = 1f;
		public float linearDrag = 0.1f;
		public float angularDrag = 0.1f;
		public float gravity = 1f;
		/// <summary>
		/// roundObject with colliderRadius and squareObject with squareSideLength describe the
		/// collider shape passed on to FlyingObstacle.
		/// </summary>
		public bool roundObject;
		public float colliderRadius = 0.5f;

		public bool squareObject;
		public float squareSideLength = 1f;
		
		public float bounciness;

		public bool breakable;

		public FMODAsset sound;
	}
		
	private DynamicPool ObstaclePool;

	/// <summary>
	/// tempInterval is the current spawn period, and tempDistanceToReach is the next distance
	/// milestone that triggers a speed-up.
	/// </summary>
	private float tempInterval;
	private float tempDistanceToReach = 100f;

	/// <summary>
	/// Reused by every spawn to hold the eligible rows; it is cleared first so rows from earlier
	/// calls don't pile up.
	/// </summary>
	private List<Row> mylist = new List<Row>();

	private void Start ()
	{
		if (Player == null) {
			Player = FindObjectOfType<Car> ().transform;
		}

		if (ObstaclePool == null) {
			ObstaclePool = GetComponent<DynamicPool> ();
		}

		tempInterval = obstacleSpawnInterval;
		// The spawner is invoked by name, so renaming ObstacleSpawner would stop the timer.
		InvokeRepeating ("ObstacleSpawner", tempInterval, tempInterval);
	}

	private void ObstacleSpawner ()
    {
        if (!EccuGenerator.instance.drawFlatTerrain)
        {
            mylist.Clear();
            foreach (Row row in ObstacleVariations)
            {
                if (row.distanceLimit <= CarInfo.metersTravelled)
                {
                    mylist.Add(row);
                }
            }

            // Random.Range with int arguments excludes the upper bound, so the index stays inside
            // mylist.
            int randomInt = Random.Range(0, mylist.Count);
            GameObject t = ObstaclePool.nextThing;
            t.GetComponentInChildren<SpriteRenderer>().sprite = mylist[randomInt].sprite;
            t.transform.FindChild("Sprite").transform.localScale = mylist[randomInt].spriteScale;

            Obstacle o;
            // The obstacle is placed 100 units ahead of the player on x, at y = 0.
            o.position = new Vector2(Player.position.x + 100f, 0f);

            o.mass = mylist[randomInt].mass;
            o.linearDrag = mylist[randomInt].linearDrag;
            o.angularDrag = mylist[randomInt].angularDrag;
            o.gravity = mylist[randomInt].gravity;
            o.roundObject = mylist[randomInt].roundObject;
            o.colliderRadius = mylist[randomInt].colliderRadius;
            o.squareObject = mylist[randomInt].squareObject;
            o.sideLength = mylist[randomInt].squareSideLength;
            o.bounciness = mylist[randomInt].bounciness;
            o.breakable = mylist[randomInt].breakable;
            o.sound = mylist[randomInt].sound;
            o.scale = mylist[randomInt].spriteScale;
            t.GetComponent<FlyingObstacle>().EnableObject(o);

            // Example: at 1 s, passing 100 m gives 0.95 s and a next milestone of 200 m, and
            // passing 200 m gives 0.9025 s. Only one step is taken per spawn. The invoke is
            // cancelled and restarted because a running InvokeRepeating keeps its original period.
            if (CarInfo.metersTravelled > tempDistanceToReach)
            {
                if (tempInterval > 0.5f)
                {
                    CancelInvoke("ObstacleSpawner");
                    tempInterval -= (tempInterval * 0.05f);
                    if (tempInterval < 0.5f) {
                        tempInterval = 0.5f;
                    }
                    tempDistanceToReach += 100f;
                    InvokeRepeating("ObstacleSpawner", tempInterval, tempInterval);
                }
            }
        }
	}
}
