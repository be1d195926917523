/*
 * Models motor damage, oil leaking and oil fire for the car. Terrain hits above
 * DestructionHitLimit cost health, and the first hit above LeakingHitLimit starts the leak, the
 * smoke and a periodic ignition check. While the car is slow and not burning, that check counts up
 * and ignites after about two seconds. Once burning, it switches to an extinguish check that deals
 * damage every third tick and puts the fire out after about a second of high, fast flight, then
 * returns to ignition checks. Health reaching zero plays the explosion once and raises OnExplode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MotorBreaker : MonoBehaviour {

    public delegate void OnFireDelegate(bool play);

    /// <summary>
    /// Raised with false at Start and when the fire is put out, and with true when it ignites.
    /// </summary>
    public static event OnFireDelegate OnFire;

    public delegate void OnExplodeDelegate();

    public static event OnExplodeDelegate OnExplode;
    
    public ParticleSystem OilSmokeParticle;
    public ParticleSystem OilFireParticle;
    public ParticleSystem boomParticle;

    private bool motorBoom;
    private bool leaking;
    private bool smoking;

    private bool fireing;

    public bool Fireing
    {
        get { return fireing; }
    }

    private bool fireIgnited;
    private static float OilIgnitionSpeedLimit = 15f;
    private float fireIgnitionCounterFactor;
    private static float fireIgnitionWait = 2f;
    private float fireExtinquishCounterFactor;
    private static float fireExtinquishWait = 1f;
    private float fireCheckInterval = 0.2f;
    private bool breaking;
    private int fireCounter;
    private int damageCounter;
    public float LeakingHitLimit = 30f;
    public float DestructionHitLimit = 10f;
    private float motorHealth = 100;
    public float MotorHealth
    {
        get { return motorHealth; }
    }
    private float DestructionWait = 0.1f;

    OilLeaker oilLeaker;

    private static MotorBreaker _instance;

    public static MotorBreaker instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MotorBreaker>();
            }

            return _instance;
        }
    }

    // Use this for initialization
    void Start () {
        OnFire(false);

        oilLeaker = GetComponent<OilLeaker>();

        // With the defaults, 2 / 0.2 = 10 and 1 / 0.2 = 5. The counters must exceed these, so
        // ignition takes 11 checks (about 2.2 s) and extinguishing takes 6 (about 1.2 s).
        fireIgnitionCounterFactor = fireIgnitionWait / fireCheckInterval;
        fireExtinquishCounterFactor = fireExtinquishWait / fireCheckInterval;
    }

    

    public void IgniteFire()
    {
        // Fire can start only once the motor is leaking.
        if (leaking)
        {
			OnFire(true);
            fireIgnited = true;
            fireing = true;
            oilLeaker.FireOnOff = true;
            fireCounter = 0;
            OilFireParticle.Play();
            
			// The ignition and extinguish checks swap here and on extinguishing, so only one of
			// them repeats at a time.
			CancelInvoke ("IgniteFireCheck");
			InvokeRepeating("ExtinguishFireCheck", 0, fireCheckInterval);
		}
    }

    private void IgniteFireCheck()
    {
        // Only checks made below OilIgnitionSpeedLimit add to the count; faster checks leave it
        // unchanged.
        if (!fireing && CarInfo.Speed < OilIgnitionSpeedLimit)
        {
            fireCounter++;
            if (!fireIgnited && fireCounter > fireIgnitionCounterFactor)
            {
                IgniteFire();
            }
        }
        else
        {
            if (fireIgnited)
            {
                fireIgnited = false;
                fireCounter = 0;

            }
        }
    }

    private void ExtinguishFireCheck()
    {
        damageCounter++;
        // Every third tick, at 0.2 s each, deals 2 damage units, so a burning motor takes damage
        // about every 0.6 s.
        if (damageCounter % 3 == 0)
        {
            DamageDealer(2f);
            damageCounter = 0;
        }
      
        // Putting the fire out needs the car more than 15 above ground and faster than 30, and
        // can't happen after the explosion. The count is not reset when these conditions lapse.
        if (fireing && !motorBoom && CarInfo.airHeight > 15f && CarInfo.Speed > 30f)
        {
            fireCounter++;
            if (fireCounter > fireExtinquishCounterFactor)
            {
                fireIgnited = false;
                fireing = false;
                oilLeaker.FireOnOff = false;
                fireCounter = 0;
                damageCounter = 0;
                OilFireParticle.Stop();
                CancelInvoke("ExtinguishFireCheck");
                InvokeRepeating("IgniteFireCheck", 0, fireCheckInterval);
				OnFire(false);
			}
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("terrain"))
        {
            float velocity = collision.relativeVelocity.magnitude;
           
            // breaking ignores further damaging collisions for DestructionWait seconds after one
            // lands. Damage is velocity / 10, so a hit at 40 deals 4 before the constant
            // multiplier, and that same hit also starts the leak.
            if (!breaking && velocity > DestructionHitLimit)
            {
                breaking = true;
                StartCoroutine(resetBreaking(DestructionWait));
                DamageDealer(velocity/10);

                if (!leaking && velocity > LeakingHitLimit)
                {
                    leaking = true;
                    oilLeaker.StartToLeak();
                    if (!smoking) 
                    {
                        InvokeRepeating("IgniteFireCheck", 0, fireCheckInterval);
                        OilSmokeParticle.Play();
                        smoking = true;
                    }
                }
            }

        }
    }

    private void DamageDealer(float damage)
    {
        float dmgDelt = Constants.MOTOR_DAMAGE_CONSTANT * damage;
        motorHealth -= dmgDelt;
        // CarHealth gets the damage only when a hit leaves health below zero, which includes every
        // hit once health is already zero.
        if (motorHealth < 0f)
        {
            motorHealth = 0f;
            CarHealth.instance.UpdateHealth((int)dmgDelt);
            if (!motorBoom)
            {
                boomParticle.Play();
                motorBoom = true;
                OnExplode();
            }
        }
    }

    IEnumerator resetBreaking(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        breaking = false;
    }
}
