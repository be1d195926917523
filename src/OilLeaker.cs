/*
 * Drops oil objects from the "OilLeakPool" pool at the car's position while leaking. StartToLeak
 * starts a timer, once only, that flips leak on and off. Leaking phases last leakInterval and
 * pauses last leakPauseInterval. Without fire, oil drops every frame in one-second phases. With
 * fire, set through FireOnOff by MotorBreaker, oil drops every other frame for half a second, then
 * pauses for 3, 4 or 5 seconds depending on speed and whether the motor is alive.
 */
using UnityEngine;

public class OilLeaker : MonoBehaviour {

	private DynamicPool OilPool;
    
    private bool leak;
    private bool leakStarted;
    private bool toggleLeaker = false;
	private float leakPauseInterval = 1f;
	private float leakInterval = 1f;
    private static OilLeaker _instance;

    private bool fireOn;

    public bool FireOnOff {
        set { fireOn = value; }
        get { return fireOn; }
    }


    public static OilLeaker instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<OilLeaker>();
            }

            return _instance;
        }
    }

    // Use this for initialization
    void Start () {
		OilPool = GameObject.Find ("OilLeakPool").GetComponent<DynamicPool> ();
        // Reads nextThing ten times before any leak starts.
        for (int i = 0; i < 10; i++)
        {
            GameObject t = OilPool.nextThing;
        }
    }

    void Update()
    {
        if (leak)
        {
            if (fireOn)
            {
                
                if (!CarInfo.MotorAlive)
                {
                    leakPauseInterval = 5;
                }
                else if (CarInfo.Speed < 5f)
                {
                    leakPauseInterval = 4;
                }
                else
                {
                    leakPauseInterval = 3;
                }

                leakInterval = 0.5f;

                // Alternating frames halves the drop rate while on fire.
                toggleLeaker = !toggleLeaker;

                if (toggleLeaker)
                {
                    LeakOil();
                }

                
            }
            else
            {
                leakPauseInterval = 1f;
                leakInterval = 1f;
                LeakOil();
            }
        }

    }

    private void TurnOnOffLeak()
    {
               
        // leak is still the old value here: ending a leaking phase schedules the pause length, and
        // ending a pause schedules the leaking length.
        if (leak)
        {
            CancelInvoke("TurnOnOffLeak");
            Invoke("TurnOnOffLeak", leakPauseInterval);
        } 
        else
        {
            CancelInvoke("TurnOnOffLeak");
            Invoke("TurnOnOffLeak", leakInterval);

        }
        leak = !leak;
    }

    public void StartToLeak()
    {
        if (!leakStarted)
        {
            leakStarted = true;
            CancelInvoke("TurnOnOffLeak");
            Invoke("TurnOnOffLeak", 1f);
        }
    }

    void LeakOil()
    {
        GameObject t = OilPool.nextThing;
        t.transform.position = transform.position;
      
    }
}
