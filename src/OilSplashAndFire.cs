/*
 * Drives one oil drop from the leak pool. A primary drop clones itself once on Start into a
 * hidden, half-scale spatter under the same parent. On first touching terrain or the start point,
 * the primary shrinks to half scale and shows the spatter at its position, and each then schedules
 * its own disappearance within a few seconds. Falling below y = 0 also makes a drop vanish. A drop
 * enabled while the leaker is on fire burns, shrinking its flame and smoke over time until it goes
 * out and vanishes.
 */
using UnityEngine;

public class OilSplashAndFire : MonoBehaviour 
{
       
    public bool oilSpatter = false;

    private GameObject oilSpatterGO;

    public ParticleSystem smokeParticle;
    public ParticleSystem fireParticle;

	private Vector3 oilHalfScale;
	private Vector3 oilFullScale;
    private float fireFullScale;
    private float smokeFullScale;

    private bool fireOn;

    private float flameHealth = 100f;
    private float flameHealthMAX = 100f;

	// Use this for initialization
	void Awake ()
	{

        if (smokeParticle == null)
        {
            smokeParticle = transform.FindChild("Fire/Smoke").GetComponent<ParticleSystem>();
        }
        // Full particle sizes are captured once in Awake and serve as the upper ends of the shrink
        // in FireExtinquish.
        smokeFullScale = smokeParticle.startSize;

        if (fireParticle == null)
        {
            fireParticle = transform.FindChild("Fire").GetComponent<ParticleSystem>();
        }
        fireFullScale = fireParticle.startSize;
    }
    void Start()
    {

        if (!oilSpatter)
        {
            // oilVanisher restores oilFullScale, so a pooled primary comes back at full size after
            // being halved on landing.
            oilFullScale = transform.localScale;
            oilHalfScale = transform.localScale / 2;
            oilSpatterGO = Instantiate(transform.gameObject) as GameObject;
            oilSpatterGO.transform.parent = transform.parent;
            // The clone is flagged as a spatter before its Start runs, so it never spawns a
            // spatter of its own.
            oilSpatterGO.GetComponent<OilSplashAndFire>().oilSpatter = true;
            oilSpatterGO.transform.localScale = oilHalfScale;
            oilSpatterGO.SetActive(false);
        }
    }

    
    //Update is called once per frame
    void Update () 
    {
       
        if (transform.position.y < 0)
        {
            oilVanisher();
        }
	}

   
    void OnCollisionEnter2D(Collision2D coll) 
    {
        // fireOn was read when the drop was enabled, so burning drops ignore landings.
        if (!fireOn)
        {
            if ((coll.gameObject.CompareTag("terrain") || coll.gameObject.CompareTag("Startpoint")))
            {
                if (!oilSpatter)
                {
                    transform.localScale = oilHalfScale;
                    oilSpatterGO.transform.position = transform.position;
                    oilSpatterGO.SetActive(true);
                    CancelInvoke("oilVanisher");
                    // Random.value lies in 0 to 1, so a primary vanishes within 2 seconds of
                    // landing and a spatter within 3. Each new landing restarts the timer.
                    Invoke("oilVanisher", Random.value * 2);
                    
                }
                else
                {
                    CancelInvoke("oilVanisher");
                    Invoke("oilVanisher", Random.value * 3);
                }

            }
        }
    }

    public void FireOn()
    {
        fireParticle.Play();
    }

    public void FireExtinquish() 
    {
        if (flameHealth > 0)
        {
            // Each tick takes 2 from 100, so the flame lasts 50 ticks at 0.08 s, about 4 s after
            // the 1 s delay. Over that time the fire shrinks from full size to a fifth and the
            // smoke to a quarter.
            flameHealth -= 2f;
            float percentage = flameHealth / flameHealthMAX;
            float fireLerp = Mathf.Lerp(fireFullScale / 5, fireFullScale, percentage);
            fireParticle.startSize = (fireLerp);

            float percentage3 = flameHealth / flameHealthMAX;
            float smokeLerp = Mathf.Lerp(smokeFullScale / 4, smokeFullScale, percentage3);
            smokeParticle.startSize = (smokeLerp);
        }
        else
        {
            FireOff();
            // Later ticks keep adding Invoke calls until the first one disables the object, and
            // OnDisable then cancels everything still pending.
            Invoke("oilVanisher", Random.Range(0.7f, 1.2f));
        }
    }

    public void FireOff() 
    {
        fireParticle.Stop();
    }

    private void oilVanisher()
    {
        if (!oilSpatter)
        {
            transform.localScale = oilFullScale;
        }
        
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Reads the leaker's fire state at the moment the pool enables this drop.
        fireOn = OilLeaker.instance.FireOnOff;
        if (fireOn)
        {
            flameHealth = flameHealthMAX;
            FireOn();
            InvokeRepeating("FireExtinquish", 1f, 0.08f);
        }
        else
        {
            FireOff();
        }
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
