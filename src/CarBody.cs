/*
 * Tracks whether the car body is on the ground and plays scraping effects while it drags along
 * terrain. Collisions with terrain- or board-tagged objects set touchingGround and clear the
 * static CarInfo air flags. RayCast, run every 0.15 s from Start, clears touchingGround once the
 * body has gone over 0.05 s without such a collision and ground lies more than 1.5 units below.
 * Scraping raises the static OnCarScreech event once per contact and stops it on exit. With
 * OnlyParticleSpawner set, only the scrape and particle paths run.
 */
using UnityEngine;

public class CarBody : MonoBehaviour
{
    public ParticleSystem HitParticle;
    public bool OnlyParticleSpawner;
    public bool IgnitesMotorOil;
    [HideInInspector]
    public bool touchingGround;
    private Transform myTransform;
    private float bodyAirTime;
    /// <summary>
    /// Set on the first scraping frame and cleared on exit, so the start event fires once per
    /// contact rather than every frame.
    /// </summary>
    private bool metalScrachingGround;

    //event
    public delegate void CarScreechEventHandler(float force, float volume, bool play);
    public static event CarScreechEventHandler OnCarScreech;

    // Use this for initialization
    private void Start ()
    {
        myTransform = transform;
        if (!OnlyParticleSpawner)
        {
            InvokeRepeating("RayCast", 0, 0.15f);
        }
    }

    // Update is called once per frame
    private void Update ()
    {
        if (!OnlyParticleSpawner)
        {
            bodyAirTime += Time.deltaTime;
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (!OnlyParticleSpawner)
        {
            if (coll.gameObject.CompareTag("terrain") || coll.gameObject.CompareTag("board"))
            {
                bodyAirTime = 0;
                CarInfo.isAir = false;
                CarInfo.isBodyAir = false;
                touchingGround = true;
            }
        }
    }

    private void OnCollisionStay2D(Collision2D coll)
    {
        if (HitParticle != null && myTransform.root.CompareTag("Car Container") && coll.gameObject.CompareTag("terrain") && CarInfo.Speed > 10f)
        {
            if (!metalScrachingGround)
            {
                // Force scales with speed: at speed 20 it is Lerp(0, 1, 0.5) = 0.5, and from 40 up
                // it stays 1 because Lerp clamps its factor.
                OnCarScreech(Mathf.Lerp(0, 1, CarInfo.Speed / 40), 1, true);
                metalScrachingGround = true;
            }
            if (CarInfo.Speed > 15)
            {
                var collPoint = coll.contacts;
                ParticlePlayer(collPoint[0].point);
                if (IgnitesMotorOil)
                {
                    MotorBreaker.instance.IgniteFire();
                }
            }
        }
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (metalScrachingGround && coll.gameObject.CompareTag("terrain") && myTransform.root.CompareTag("Car Container"))
        {
            metalScrachingGround = false;
            OnCarScreech(0, 0, false);
        }
    }

    public void ParticlePlayer(Vector2 position)
    {
        HitParticle.transform.position = position;
        HitParticle.GetComponent<ParticleSystem>().Play();
    }

    private void RayCast()
    {
        var hit = Physics2D.RaycastAll(myTransform.position, Vector2.down);
        for (int i = 0; i < hit.Length; i++)
        {
            if (hit[i].collider != null)
            {
                if (hit[i].collider.CompareTag("terrain") || hit[i].collider.CompareTag("board"))
                {
                    var distance = Vector2.Distance(hit[i].point, myTransform.position);
                    // Every matching hit is checked, so any terrain or board hit farther than 1.5
                    // units clears the flag; this method never sets it true, only collisions do.
                    if (distance > 1.5f && bodyAirTime > 0.05f)
                    {
                        touchingGround = false;
                    }
                }
            }
        }
    }
}
