/*
 * Throws loose part sprites from a shared pool when something is hit hard enough. SpawnBrokenPart
 * keeps the configured variations whose limit the hit force reaches, then draws from them at
 * random without repeats. SpawnFlyingCarPart places a pooled object, gives it the sprite and a
 * Rigidbody2D, and launches it with an impulse and a torque. Nothing spawns until Start has found
 * the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BrokenPartDispenser : MonoBehaviour
{
    DynamicPool PartPool;

    [System.Serializable]
    public class Row
    {
        public Sprite sprite;
        /// <summary>
        /// Minimum hit force at which this variation may be thrown; once the variation is picked,
        /// this value is also subtracted from the remaining force.
        /// </summary>
        public int hitForceLimit;
    }

    // Use this for initialization
    void Start()
    {
        //set up carpart pool
        PartPool = GameObject.Find("FlyingCarPartsPool").GetComponent<DynamicPool>();
    }

    public Row[] PartVariations = new Row[3];

    public void SpawnBrokenPart(float hitforce, Vector2 position, bool carTarget = true)
    {
        //get all part that are lower than hitforce in the array of broken parts
        if (PartPool)
        {
            List<Row> availableParts = new List<Row>();
            foreach (Row r in PartVariations)
            {
                if (r.hitForceLimit <= hitforce)
                {
                    availableParts.Add(r);
                }
            }

            // Allows up to hitforce/10 tries, truncated. Each try removes its pick and subtracts
            // that pick's limit, so the limit re-check can reject later picks. Example with limits
            // 10 and 20 and a force of 25: there are 2 tries; picking 10 leaves 15, and then 20
            // fails the check and is not spawned.
            for (int i = (int)(hitforce / 10f); i > 0 && availableParts.Count > 0; i--)
            {
                int pick = UnityEngine.Random.Range(0, availableParts.Count);
                if (availableParts[pick].hitForceLimit <= hitforce)
                {
                    if (carTarget)
                    {
                        // Car hits throw parts forward with the car's speed and upward with the
                        // hit force, and stronger hits spin them harder. Other hits scatter parts
                        // to either side with a small force.
                        SpawnFlyingCarPart(availableParts[pick].sprite, position, (Vector2.right * (CarInfo.Speed + 1f)) * UnityEngine.Random.Range(0.3f, 1f) + (Vector2.up * hitforce) * UnityEngine.Random.Range(0.5f, 0.8f), UnityEngine.Random.Range(-10, 10) * hitforce);
                    }
                    else
                    {
                        SpawnFlyingCarPart(availableParts[pick].sprite, position, Vector2.right * UnityEngine.Random.Range(-8f, 8f) + (Vector2.up * UnityEngine.Random.Range(0.5f, 0.9f)), UnityEngine.Random.Range(-20, 20));
                    }
                }
                hitforce = hitforce - availableParts[pick].hitForceLimit;
                availableParts.RemoveAt(pick);
            }
        }
    }

    void SpawnFlyingCarPart(Sprite partSprite, Vector2 position, Vector2 force, float torque)
    {
        //get sprite from the pool
        GameObject carPart = PartPool.nextThing;
        carPart.GetComponent<SpriteRenderer>().sprite = partSprite;
        carPart.transform.position = position;

        //add rigidbody
        Rigidbody2D rb;

        // Pooled objects are reused, so the Rigidbody2D is added only on an object's first use.
        if (!carPart.GetComponent<Rigidbody2D>())
        {
            rb = carPart.AddComponent<Rigidbody2D>();
        }
        else
        {
            rb = carPart.GetComponent<Rigidbody2D>();
        }

        //add force
        rb.AddForce(force, ForceMode2D.Impulse);
        rb.AddTorque(torque);
    }
}
