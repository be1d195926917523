/*
 * Moves a whirlwind that never steers by itself: it smooth-damps toward an invisible target
 * spawned in Start, and that target holds the speed and direction. After a three second delay,
 * StartToFly releases the target, enables the whirlwind's colliders and starts
 * AdjustTornadoMovement every 0.4 seconds. That method turns the whirlwind to face the player and
 * boosts the target when it falls far behind, freezing the whirlwind until the boost ends and then
 * snapping it onto the target. While anything overlaps it, OnTriggerStay2D damages the player's
 * car, throws out broken parts at a limited rate and pushes physics bodies up and sideways.
 */
using UnityEngine;
using System.Collections;

public class Tornado : MonoBehaviour {

    /// <summary>
    /// Target the whirlwind follows in Update; this class writes its Speed, Direction and
    /// moveCarrot but never moves it directly, except when StartToFly places it at the level start.
    /// </summary>
    private CarrotToCatch carrot;
    public GameObject CarrotToCatchPrefab;
    public float CarrotSpeed;

    public Transform PartsSpawnPoint;

    public Transform Player;
    public float CarrotOffsetFromRoad = 10f;

    private Transform carrotTransform;
    private Transform myTransform;
    private Vector2 velocity; // current velocity, for smooth damping
    private float smoothTime = 0.5f;
    /// <summary>
    /// Used only when the whirlwind is higher than the player: it keeps heading right while its x
    /// minus 2 is still below the player's x.
    /// </summary>
    private float bypassMeters = 2f; // how far Tornado has to be ahead so it can take revenge of the player

    private BrokenPartDispenser partDispenser;

    /// <summary>
    /// Set while a broken part has just been spawned, so OnTriggerStay2D spawns at most one part
    /// per 0.05 to 0.2 second window.
    /// </summary>
    private bool womitingParts = false;

    private static Tornado _instance;
    /// <summary>
    /// Lazily looks up the scene's Tornado on first access and caches it; it stays null if none
    /// exists.
    /// </summary>
    public static Tornado instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Tornado>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Sign of the sideways force and torque in OnTriggerStay2D; TurnTornadoForce reverses it.
    /// </summary>
    private int forceDirection = 1; // 1 = pushes Player's car to the right, -1 = pushes Car to the left
    /// <summary>
    /// While false, Update leaves the whirlwind where it is and only the target keeps racing ahead.
    /// </summary>
    private bool moveTornado = true;

    // Use this for initialization
	void Start () {

        myTransform = transform;
        partDispenser = GetComponent<BrokenPartDispenser>();

        GameObject cargo = Instantiate(CarrotToCatchPrefab);
        carrot = cargo.GetComponent<CarrotToCatch>();
        carrotTransform = cargo.transform;

        // The target starts at the base speed; AdjustTornadoMovement compares carrot.Speed with
        // CarrotSpeed to tell whether a boost is active.
        carrot.Speed = CarrotSpeed;
        carrot.OffsetAboveRoad = CarrotOffsetFromRoad;

        // if player isn't set, try to find it
        if (Player == null)
        {
            // Falls back to the first Car in the scene; with no Car, reading .transform throws.
            Player = FindObjectOfType<Car>().transform;
        }

        // delay the attack
        StartCoroutine("StartToFly", 3f);

	}

    /// <summary>
    /// Reverses the side push applied to bodies in OnTriggerStay2D.
    /// </summary>
    void TurnTornadoForce()
    {
        forceDirection *= -1;
    }

    void AdjustTornadoMovement()
    {
        // Works only while health is zero or more; once it drops below zero, the else branch stops
        // the repeating invoke for good.
        if (CarHealth.instance.Health >= 0)
        {
            // is Player ahead => in a different vertical level?
            if (myTransform.position.y > Player.transform.position.y)
            {
                // Example: whirlwind at x=100 and player at x=99 gives 98 < 99, so it keeps
                // chasing right; with the player at x=97, 98 is not below 97 and it turns left.
                if (myTransform.position.x - this.bypassMeters < Player.transform.position.x) // did player lose the tornado?
                {
                    // Rebuilding x from y makes the sign of x decide the facing (positive is
                    // right, negative is left) and keeps it from flipping again on every tick.
                    myTransform.localScale = new Vector2(myTransform.localScale.y, myTransform.localScale.y);
                    carrot.Direction = Vector2.right; // go to revenge
                }
                else
                {
                    myTransform.localScale = new Vector2(-myTransform.localScale.y, myTransform.localScale.y);
                    carrot.Direction = Vector2.left; // Player is too far ahead and over a bump
                }
            }
            else if (!CarInfo.isAir)
            {
                // is Player behind or infront?
                if (myTransform.position.x < Player.transform.position.x)
                {
                    myTransform.localScale = new Vector2(myTransform.localScale.y, myTransform.localScale.y);
                    carrot.Direction = Vector2.right; // player behind, follow it
                }
                else
                {
                    myTransform.localScale = new Vector2(-myTransform.localScale.y, myTransform.localScale.y);
                    carrot.Direction = Vector2.left; // player just ahead, take revenge
                }
            }

            // Marks that the strong 9x boost was chosen this tick, so the general catch-up block
            // below cannot override it.
            bool adjustingIsDone = false;

            if (!CarInfo.isBodyAir)
            {
                // Body on the ground with one axle in the air at under 15 speed: if the target
                // lags more than 220 units behind, it gets nine times the speed and the whirlwind
                // waits.
                if (CarInfo.isFrontAir || CarInfo.isRearAir)
                {
                    if (CarInfo.Speed < 15f)
                    {
                        if (carrotTransform.position.x + 220f < Player.transform.position.x)
                        {
                            carrot.Speed = CarrotSpeed * 9f;
                            moveTornado = false;
                            adjustingIsDone = true;
                        }
                    }
                }
            }

            // Each boost lasts only until a later tick finds the target within 500 units, when the
            // reset branch below restores the speed.
            if (!adjustingIsDone)
            {
                // More than 500 units behind: the target runs at five times its speed and the
                // whirlwind freezes.
                if (carrotTransform.position.x + 500f < Player.transform.position.x)
                {
                    carrot.Speed = CarrotSpeed * 5f;
                    moveTornado = false;
                }
                else if (carrot.Speed != CarrotSpeed)
                {
                    myTransform.position = carrotTransform.position;
                    carrot.Speed = CarrotSpeed;
                    moveTornado = true;
                }
                else if (CarInfo.Speed < 65)
                {
                    if (carrotTransform.position.x + 110f < Player.transform.position.x)
                    {
                        carrot.Speed = CarrotSpeed * 2f;
                    }
                }
            }
        }
        else
        {
            CancelInvoke("AdjustTornadoMovement");
        }
    }

    void Update()
    {

        // moveTornado is cleared during large catch-up boosts, so the whirlwind stays still until
        // AdjustTornadoMovement snaps it to the target.
        if (moveTornado)
        {
            // velocity is kept between frames by SmoothDamp through ref, and smoothTime is the
            // roughly half second time to reach the target.
            myTransform.position = Vector2.SmoothDamp(myTransform.position, carrot.transform.position, ref velocity, smoothTime);
        }
    }

    /// <summary>
    /// Starts to fly to Player
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartToFly(float time)
    {

        // move target offscreen so the player gets a moment to orientate
        carrot.transform.position = new Vector2(GameManager.LevelStartingPositionX, 0);

        // Waits the given seconds (3 from Start); adjustments then begin one second later and
        // repeat every 0.4 seconds.
        yield return new WaitForSeconds(time);

        // start updating player's position
        InvokeRepeating("AdjustTornadoMovement", 1f, 0.4f);

        // Tornado like always starts to the right
        carrot.Direction = Vector2.right; // Tornado to start flying

        // Only now does the target begin to move along its direction.
        carrot.moveCarrot = true;

        // activate colliders
        Collider2D[] colliders = GetComponents<Collider2D>();
        // Enables every Collider2D on this object itself, not on its children; OnTriggerStay2D
        // needs them to register overlaps.
        foreach (Collider2D child in colliders)
        {
            child.enabled = true;
        }

    }


    void OnDisable()
    {
    }

    /// <summary>
    /// Called on every physics step for each overlapping collider, so the car damage below adds up
    /// for as long as the contact lasts.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {

        // HOX!! HARDCODING!

        if (other.transform.root.CompareTag("Car Container"))
        {
            // No damage while the short-term immortality booster is active; the push and the part
            // spawning below still run.
            if (!BoosterHandler.immortalityShortTerm)
            {
                CarHealth.instance.BreakVitalCarParts(2.5f);
                CarHealth.instance.BreakWheels(7f);
            }
        }
        // Spawning is limited by womitingParts and happens for any overlapping collider, not only
        // the car; it is skipped when there is no BrokenPartDispenser.
        if (partDispenser && !womitingParts)
        {
            partDispenser.SpawnBrokenPart(10f, PartsSpawnPoint.position, false);
            womitingParts = true;
            StartCoroutine(resetBreaking(Random.Range(0.05f, 0.2f)));
        }

        // The obstacle tag is checked on the collider's own object, the other tags on the root of
        // its hierarchy.
        if (other.transform.root.CompareTag("Car Container") || other.transform.root.CompareTag("collectablebox") || other.transform.CompareTag("obstacle") || other.transform.root.CompareTag("AiCarContainer"))
        {

            // Only colliders whose own object has a Rigidbody2D are pushed; with forceDirection 1
            // the force is (35, 110) and the torque -35, and at -1 both sideways parts reverse.
            if (other.GetComponent<Rigidbody2D>())
            {
                other.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 110f + Vector2.right * 35f * forceDirection, ForceMode2D.Force);
                other.GetComponent<Rigidbody2D>().AddTorque(-forceDirection * 35);
            }
        }

    }

    /// <summary>
    /// Opens the spawn window again after a random delay chosen by OnTriggerStay2D.
    /// </summary>
    private IEnumerator resetBreaking(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        womitingParts = false;
    }

}
