/*
 * Makes a snowball that changes size as it rolls and collides. Contact with the terrain object
 * grows it, making it heavier and slower, up to scale 5, and shrinks it once it is small. Hard
 * impacts shrink it, spray flakes and may split off a smaller ball, and a hit while kinematic
 * frees the whole group through the parent's BreakBalls. A check every 0.1 seconds destroys balls
 * that fall away or become too small.
 */
using System;
using UnityEngine;

public class snowball : MonoBehaviour
{
    Rigidbody2D rb;
    float initialMass, initialDrag;
    public GameObject snowFlakes;
    private bool spawnedSnow = false;

    void Start()
    {
        // The collider is turned on at start.
        GetComponent<Collider2D>().enabled = true;

        rb = GetComponent<Rigidbody2D>();
        // Stored so that a hard impact can undo the mass and drag built up by rolling.
        initialDrag = rb.drag;
        initialMass = rb.mass;
        InvokeRepeating("KickInBalls", 2f, 0.1f);
    }

    void KickInBalls()
    {
        // Starting two seconds in, every 0.1 seconds: a ball below y=-50, or one shrunk to 0.15 or
        // less, is destroyed.
        if (transform.position.y < -50 || gameObject.transform.localScale.x <= 0.15f)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Impacts faster than 20 first free a held ball's group through the parent, so the parent
        // must have a receiver for BreakBalls.
        if (collision.relativeVelocity.magnitude > 20)
        {
            if (rb.isKinematic)
            {
                transform.parent.SendMessage("BreakBalls", collision);
            }

            if (collision.relativeVelocity.magnitude > 50f)
            {
                // Impacts faster than 50 divide the scale by 1.7 and set z to 0; for example, 1
                // becomes about 0.588.
                gameObject.transform.localScale = new Vector3(transform.localScale.x / 1.7f, transform.localScale.y / 1.7f, 0);

                GameObject particles = Instantiate(snowFlakes);
                particles.transform.position = transform.position;
                particles.transform.parent = transform;
                particles.GetComponent<ParticleSystem>().Play();

                // kickbacki
                rb.drag = initialDrag;
                rb.mass = initialMass;

                // Only balls still larger than 0.3 split, and the copy is marked so that it never
                // splits again; the original can split again on later hard hits.
                if (gameObject.transform.localScale.x > 0.3f && !spawnedSnow)
                {
                    GameObject spawnedBall = Instantiate(gameObject, new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.rotation) as GameObject;
                    spawnedBall.GetComponent<snowball>().spawnedSnow = true;
                    spawnedBall.transform.parent = gameObject.transform.parent;
                    spawnedBall.GetComponent<Rigidbody2D>().velocity = rb.velocity;
                    // The copy gets the original's velocity and 1/1.5 of its new size, so 0.588
                    // gives about 0.392.
                    spawnedBall.transform.localScale = new Vector3(transform.localScale.x / 1.5f, transform.localScale.y / 1.5f, 0);
                }
            }
        }
        else if (String.Compare("New Terrain2D", collision.transform.root.gameObject.name) == 0)
        {
            // sqrMagnitude also counts z, which the shrinking steps set to 0; for example, (0.45,
            // 0.45, 0) gives 0.405, below 0.5, so the ball keeps losing 0.1 per contact (0.35,
            // 0.25, 0.15) until the periodic check destroys it.
            if (transform.localScale.sqrMagnitude < 0.5f)
            {
                transform.localScale -= new Vector3(0.1f, 0.1f, 0);
            }
            else if (transform.localScale.x < 5)
            {
                // A larger ball grows by 0.05 per terrain contact until x reaches 5; mass rises by
                // a sixtieth and drag by an eightieth each time, so mass 60 becomes 61.
                transform.localScale += new Vector3(0.05f, 0.05f, 0);
                rb.mass += rb.mass / 60;
                rb.drag += rb.drag / 80;
            }
        }
        else if (String.Compare("Front Tire", collision.transform.name) == 0 || String.Compare("Rear Tire", collision.transform.name) == 0)
        {
            // Contact with a tire, matched by exact transform name, sprays flakes and divides the
            // scale by 1.5.
            GameObject particles = Instantiate(snowFlakes);
            particles.transform.position = transform.position;
            particles.transform.parent = transform;
            particles.GetComponent<ParticleSystem>().Play();

            gameObject.transform.localScale = new Vector3(transform.localScale.x / 1.5f, transform.localScale.y / 1.5f, 0);
        }
    }
}
