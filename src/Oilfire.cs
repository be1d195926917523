/*
 * Controls a fire spot that is put out with water. On Start it finds the car and checks every 0.1
 * s until the fire is less than IgnitionDistance ahead of the car on x. It then sizes the flame
 * and starts IncreaseFlame every 0.08 s, which resizes it while flameHealth is below its maximum.
 * Each time a water trigger leaves the collider, the flame is resized. At zero health the fire
 * dies: the flames are hidden, the collider is turned off and the "Kill" trigger is set on the
 * Animator under the Dude child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OilFire : MonoBehaviour {

    public GameObject flames;

    ParticleSystem smokeParticle;

	private float smokeFullSize;

    private float fireFullSize;
	private float fireFullLifetime;

    /// <summary>
    /// Public health value that drives all flame, lifetime and smoke sizing.
    /// </summary>
    public float flameHealth = 100f;

    private float flameBurningTime = 2f;

    private float flameHealthMAX = 100f;

    private float FlameIncInterval = 0.08f;
	private float interval;

    private float IgnitionDistance = 400f;

    private bool flameAlive = true;

    private bool soundPlaying = false;

    private Transform Car { get; set; }

    void Start () {
        GetComponent<Collider2D>().enabled = true;
        Car = FindObjectOfType<Car>().transform;
		interval = FlameIncInterval;
        fireFullSize = flames.GetComponent<ParticleSystem>().startSize;
		fireFullLifetime = flames.GetComponent<ParticleSystem>().startLifetime;
        smokeFullSize = flames.transform.FindChild("Smoke").GetComponent<ParticleSystem>().startSize;
        smokeParticle = flames.transform.FindChild("Smoke").GetComponent<ParticleSystem>();
        
        if (flameHealthMAX == 0) 
        {
            flameHealthMAX = flameHealth;
        }

        InvokeRepeating("CheckCarDistance", 1f, 0.1f);
    }

    void CheckCarDistance()
    {
        // Example: with the fire at x 1000 and the car at 650, the difference is 350, below 400,
        // so ignition starts. A car past the fire also gives a negative difference and starts it.
        if ((transform.position - Car.position).x < IgnitionDistance)
        {
            CancelInvoke("CheckCarDistance");
            transform.hasChanged = false;
            UpdateFlameSize();
            CancelInvoke("IncreaseFlame");
			InvokeRepeating("IncreaseFlame", 0, interval);
        }
    }

    void IncreaseFlame()
    {
        if (flameAlive)
        {
            if (flameHealth < flameHealthMAX)
            {
                UpdateFlameSize();
            }
        }
        else
        {
            CancelInvoke("IncreaseFlame");
        }
    }

    void UpdateFlameSize()
    {
        // Health 50 of 100 gives a flame at 0.6 of full size, half the full lifetime, and smoke at
        // 0.625 of full size.
        float percentage = flameHealth / flameHealthMAX;
        float fireLerp = Mathf.Lerp(fireFullSize / 5, fireFullSize, percentage);
        flames.GetComponent<ParticleSystem>().startSize = (fireLerp);

		float percentage2 = flameHealth / flameHealthMAX;
		float fireLerp2 = Mathf.Lerp(0, fireFullLifetime, percentage2);
		flames.GetComponent<ParticleSystem>().startLifetime = fireLerp2;

        float percentage3 = flameHealth / flameHealthMAX;
        float smokeLerp = Mathf.Lerp(smokeFullSize / 4, smokeFullSize, percentage3);
        smokeParticle.startSize = (smokeLerp);
    }
    
    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("water") && flameAlive)
        {
            UpdateFlameSize();
            if (!soundPlaying) {
                soundPlaying = true;
                // soundPlaying blocks restarting the coroutine for 0.15 s. SoundWait is started by
                // name, so renaming it would break the call.
                StartCoroutine("SoundWait", 0.15f);
            }
            if (flameHealth <= 0)
            {
                flameAlive = false;
                flames.SetActive(false);
                GetComponent<Collider2D>().enabled = false;
                transform.FindChild("Dude").GetComponentInChildren<Animator>().SetTrigger("Kill");
            }
        }
    }


    IEnumerator SoundWait(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        soundPlaying = false;
    }
}
