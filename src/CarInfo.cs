/*
 * Tracks the player vehicle's state in static fields that any script can read, and turns time
 * spent airborne into landing rewards. Start adds up mass times gravity scale over every
 * Rigidbody2D under the root and collects the CarBody parts that are not particle-only, which
 * CheckBodies then polls for ground contact every 0.1 s. Update combines the rear, front and body
 * air flags into isAir and counts airTime. FixedUpdate turns more than 0.3 s of airTime into a
 * jump, waits for both tires to land, and then sets boostForce and accelBonus. OnDisable clears
 * everything through Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarInfo : MonoBehaviour {

    public static bool isRearAir;
    public static bool isFrontAir;
    public static bool isWheeling;
    public static bool isRearWheeling;
    public static bool isBodyAir;
    public static bool isAir;
    public static bool isScreeching;
    public static bool isBraking;
    public static bool isRubberBurning;
    public static float RPM;
    public static float MaxRPM;
    public static float Speed;
    public static float MaxSpeed;
    public static float airTime;
    public static float jumpingAirtime;
    public static float airHeight;
    public static float airingAngle;
    public static float totalMass;
    public static int trickCounter;
    public static float metersTravelled;
    public static float metersTravelledForEpisodeWithBonuses;
    public static float landingDelayFixUpd;
    public static float metersJumped;
    public static bool RearTireLanded;
    public static bool FrontTireLanded;
    public static bool playerLanded;
    public static bool playerJumped;
    public static bool rearTireLanded;
    public static bool frontTireLanded;
    public static float boostForce;
    public static float accelBonus;
    public static float wheelsLandingDelay;
	
    List<CarBody> CarBodiesList = new List<CarBody>();


    public static bool RearTireAlive = true;
    public static bool FrontTireAlive = true;

    

    public static bool MotorAlive = true;
	
// Use this for initialization
	void Start () {

        float mass;
        float grav;

        // totalMass is added onto, so it relies on starting at zero, either as the static default
        // or after Reset.
        Rigidbody2D[] allRigids = transform.root.GetComponentsInChildren<Rigidbody2D>();

        foreach (Rigidbody2D rigid in allRigids)
        {
            mass = rigid.mass;
            grav = rigid.gravityScale;

            totalMass += (mass * grav);
        }

        CarBody[] carBodies = transform.root.GetComponentsInChildren<CarBody>();

        foreach (CarBody i in carBodies)
        {
            if (!i.OnlyParticleSpawner)
            {
                CarBodiesList.Add(i);
            }
        }

        // The first poll runs after 0.1 s and then every 0.1 s, so isBodyAir can lag behind ground
        // contact by up to that long.
        InvokeRepeating("CheckBodies", 0.1f, 0.1f);



	}
	
	// Update is called once per frame
	void Update () {

        // isRearAir and isFrontAir are read here but not written in this class.
        if (isRearAir && isFrontAir && isBodyAir)
        {
            isAir = true;
            airTime += Time.deltaTime;
        }
        else
            isAir = false;

        // This is set every frame as soon as the car is down, before FixedUpdate has checked both
        // tires.
        if (playerJumped && !isAir)
            playerLanded = true;


	}

    void CheckBodies()
    {
        // The first touching body sets the flag false and stops the loop; it ends true only when
        // none touch, and an empty list leaves it unchanged.
        foreach (CarBody i in CarBodiesList)
        {
            if (i.touchingGround)
            {
                isBodyAir = false;
                break;
            }
            else
            {
                isBodyAir = true;
            }
        }
    }

    void FixedUpdate()
    {
        // A jump starts once airTime passes 0.3 s, and the landing flags and delay are cleared for
        // it.
        if (!playerJumped && airTime > 0.3f)
        {
            playerJumped = true;
            frontTireLanded = false;
            rearTireLanded = false;

            wheelsLandingDelay = 0;
            playerLanded = false;
        }

        if (playerJumped && !isAir)
        {
            if (!rearTireLanded && !isRearAir)
                rearTireLanded = true;
            if (!frontTireLanded && !isFrontAir)
                frontTireLanded = true;

            // While exactly one tire is down, the time until the other lands builds up as a
            // penalty.
            if (!rearTireLanded && frontTireLanded || !frontTireLanded && rearTireLanded)
            {
                wheelsLandingDelay += Time.fixedDeltaTime;
            }

            if (frontTireLanded && rearTireLanded)
            {
                // Example: totalMass 10, airTime 1, delay 0.1 and trickCounter 0 give (10 - 1) / 4
                // * 1 = 2.25, which is then clamped to 0..totalMass.
                boostForce = (totalMass * airTime - wheelsLandingDelay * totalMass * airTime) / 4.0f * (trickCounter + 1);



                if (boostForce < 0)
                {
                    boostForce = 0;
                }
                else if (boostForce > totalMass)
                {
                    boostForce = totalMass;
                }

                // This drops by 0.1 for every 10 ms of delay: 0.02 s gives 0.5, and 0.07 s or more
                // gives 0.
                accelBonus = 0.7f - 10.0f * wheelsLandingDelay;

                if (accelBonus < 0)
                {
                    accelBonus = 0.0f;
                }

                GameEvents.instance.UseStaticBoost(0.2f);

                playerJumped = false;
                trickCounter = 0;
                airTime = 0;

            }

            // If one tire is down for more than 1 s, the jump ends without setting boostForce or
            // accelBonus.
            if (wheelsLandingDelay > 1.0f)
            {
                frontTireLanded = false;
                rearTireLanded = false;

                playerJumped = false;
                wheelsLandingDelay = 0;
                airTime = 0;
            }
        }

        // These capitalised landing flags are cleared only by Reset; landingDelayFixUpd grows by
        // 0.5 each fixed step while exactly one of them is set.
        if (playerJumped)
        {
            if (!RearTireLanded || !FrontTireLanded)
            {

                if (!RearTireLanded && !isRearAir)
                {

                    RearTireLanded = true;
                }

                if (!FrontTireLanded && !isFrontAir)
                {
                    FrontTireLanded = true;
                }

                if (!RearTireLanded && FrontTireLanded || !FrontTireLanded && RearTireLanded)
                {
                    landingDelayFixUpd += 0.5f;
                }
            }

        }

    }

    void OnDisable()
    {
        Reset();
    }


    /// <summary>
    /// This only ever clears MotorAlive, and only when both tires are dead; Reset restores it.
    /// </summary>
    public static void CheckIsMotorAlive()
    {
        if (!RearTireAlive && !FrontTireAlive)
        {
            MotorAlive = false;
        }
    }

    /// <summary>
    /// landingDelayFixUpd and jumpingAirtime are not among the fields set here.
    /// </summary>
    public static void Reset()
    {
        isRearAir = false;
        isFrontAir = false;
        isWheeling = false;
        isRearWheeling = false;
        isBodyAir = false;
        isAir = false;
        isScreeching = false;
        isBraking = false;
        isRubberBurning = false;
        airingAngle = 0;
        airHeight = 0;
        RPM = 0;
        MaxRPM = 0;
        Speed = 0;
        MaxSpeed = 0;
        airTime = 0;
        totalMass = 0;
        boostForce = 0;
        accelBonus = 0;
        RearTireAlive = true;
        FrontTireAlive = true;
        MotorAlive = true;
        trickCounter = 0;
        metersTravelled = 0;
        metersJumped = 0;
        metersTravelledForEpisodeWithBonuses = 0;
        RearTireLanded = false;
        FrontTireLanded = false;
        rearTireLanded = false;
        frontTireLanded = false;
        playerJumped = false;
        playerLanded = false;
        wheelsLandingDelay = 0;


    }
}
