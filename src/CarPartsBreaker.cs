/*
 * Tracks damage for one car part, swaps its sprite and collider to match the remaining health, and
 * throws debris. A terrain hit counts only if its speed, minus BoosterHandler.damageReducer,
 * exceeds DestructionLimit; the speed is then scaled by vehicle level and passed to DamageDealer.
 * CarHealth reaches the same method through ExternalDamageDealer. The breaking flag, cleared by a
 * coroutine after a delay, allows only one hit per window. When health runs out, a vital part
 * passes damage on to CarHealth. A part with a loosing joint can have its motor released or the
 * joint broken off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarPartsBreaker : MonoBehaviour
{
    public delegate void CarPartEventHandler(float force);
    /// <summary>
    /// Raised with the impact speed before the level scaling is applied.
    /// </summary>
    public static event CarPartEventHandler OnCarPart;

    Transform myTransform;
    DynamicPool WreckagePool;

    /// <summary>
    /// Set while a hit is taken and cleared after DestructionWait, or half of it for external
    /// damage; hits in between are ignored.
    /// </summary>
    bool breaking;
    /// <summary>
    /// Limits the extra wreckage throw of a destroyed vital part to one every 0.25 seconds.
    /// </summary>
    bool spawningWreckages;

    int currentPartIndex;
    int partsCount;

    CarPartsGraphics partGraphics;
    SpriteRenderer spriteRenderer;
    CircleCollider2D damageCollider;
    BrokenPartDispenser partDispenser;
    CarBody carBody;

    float damageReducingFactor;

    /// <summary>
    /// Impact speed, after the damage reducer, that a terrain hit must exceed to count.
    /// </summary>
    public int DestructionLimit = 15;
    public float DestructionWait = 0.1f;
    public float VitalHitMultiplier = 0.5f;

    [Space(10)]
    public float Health = 100;

    public bool SpawnParticles;

    [Space(10)]
    public HingeJoint2D LoosingJoint;

    /// <summary>
    /// When true, the sprite stays visible at zero health and shows the variation whose damage
    /// value is the smallest above zero.
    /// </summary>
    public bool LoosingObject;

    /// <summary>
    /// Scaled impact speed above which the joint's motor is turned off.
    /// </summary>
    public int JointReleaseLimit;

    /// <summary>
    /// Scaled impact speed above which the joint is disabled and its connected body unparented.
    /// </summary>
    public int JointBreakLimit;

    [Space(10)]
    public bool VitalPart;

    Vector3 CollisionPosition = new Vector3(0, 0, 0);

    void Start()
    {
        myTransform = transform;

        if (WreckagePool == null)
        {
            WreckagePool = GameObject.Find("FlyingWreckagePartsPool").GetComponent<DynamicPool>();
        }

        // This only warns; Start does not clamp the value.
        if (Health > 100)
        {
            Debug.Log("HEALTH EI SAA OLLA YLI 100!");
        }

        damageCollider = GetComponent<CircleCollider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        partGraphics = GetComponent<CarPartsGraphics>();
        partDispenser = GetComponent<BrokenPartDispenser>();

        if (partGraphics)
        {
            partsCount = partGraphics.PartVariations.Length;
        }

        // Particles need a CarBody on the same object, so the flag is turned off when there is
        // none and DamageDealer never calls into a missing component.
        if (SpawnParticles)
        {
            carBody = GetComponent<CarBody>();
            if (carBody == null)
            {
                SpawnParticles = false;
            }
        }

        // The vehicle level from 0 to 99 maps to 0 to 1 for the curve, and the curve value maps
        // the factor from 1 down to 0.5: a curve value of 0.4 gives 0.8.
        damageReducingFactor = Mathf.Lerp(1f, 0.5f, CarHealth.instance.LevelDamageReducingCurve.Evaluate(GameInfo.SelectedVehicle.Level / 99f));
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("terrain") && !BoosterHandler.immortalityShortTerm)
        {
            // Relative speed 20 with a reducer of 4 gives 16, which passes the default limit of
            // 15.
            float speedOfImpact = collision.relativeVelocity.magnitude - BoosterHandler.damageReducer;

            if (!breaking && speedOfImpact > DestructionLimit)
            {
                breaking = true;

                if (OnCarPart != null)
                {
                    OnCarPart(speedOfImpact);
                }

                // Only the first contact point is used as the hit position.
                CollisionPosition = collision.contacts[0].point;

                // Scaling happens after the limit check and the event, so the level factor never
                // stops a hit from counting; it only lowers the damage.
                speedOfImpact = speedOfImpact * damageReducingFactor;

                DamageDealer(speedOfImpact, CollisionPosition);
                StartCoroutine(resetBreaking(DestructionWait));

                if (LoosingJoint)
                {
                    // The break limit is checked first, so a hit above both limits breaks the
                    // joint. A release needs the motor to still be on.
                    if (speedOfImpact > JointBreakLimit)
                    {
                        if (LoosingJoint.enabled)
                        {
                            StartCoroutine(jointBreak(0.2f));
                        }                        
                    }
                    else if (speedOfImpact > JointReleaseLimit && LoosingJoint.useMotor)
                    {
                        StartCoroutine(jointRelease(0.2f));
                    }
                }
            }
        }
    }

    IEnumerator jointBreak(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        LoosingJoint.enabled = false;
        LoosingJoint.useMotor = false;
        // Unparenting lets the connected body move on its own, no longer under the car's
        // hierarchy.
        LoosingJoint.connectedBody.transform.parent = null;
    }

    IEnumerator jointRelease(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        LoosingJoint.useMotor = false;
    }

    public void ExternalDamageDealer(float damage)
    {
        if (!breaking)
        {
            breaking = true;
            // External damage unlocks the part after half the usual wait.
            StartCoroutine(resetBreaking(DestructionWait / 2));
            DamageDealer(damage, myTransform.position);
        }
    }

    void DamageDealer(float damage, Vector3 collisionPosition)
    {
        // DAMAGE_CONSTANT scales every hit before it reaches health and the debris spawners.
        float damageAccepted = Constants.DAMAGE_CONSTANT * damage;
        Health = Health - damageAccepted;

        // Health of exactly 0 still counts as intact here; only negative health enters the
        // destroyed branch.
        if (Health >= 0)
        {
            UpdateGraphics(true, true, collisionPosition);

            if (SpawnParticles)
            {
                carBody.ParticlePlayer(collisionPosition);
            }
        }
        else
        {
            Health = 0;

            if (!LoosingObject)
            {
                spriteRenderer.enabled = false;
            }
            else
            {
                UpdateGraphics(true, true, collisionPosition);
            }

            if (VitalPart)
            {
                // CarHealth receives the raw damage times VitalHitMultiplier, not damageAccepted:
                // damage 30 with the default 0.5 costs 15 health after the int cast.
                CarHealth.instance.UpdateHealth((int)(damage * VitalHitMultiplier));

                if (!spawningWreckages)
                {
                    spawningWreckages = true;
                    // The vital-part wreckage throw uses double the accepted damage as its upward
                    // strength.
                    SpawnWreckageParts(damageAccepted * 2f);
                    StartCoroutine(resetWreckageSpawning(0.25f));
                }
            }
        }

        if (partDispenser)
        {
            // The dispenser throws debris on every hit, whether or not the part survives, and
            // extra wreckage is added when accepted damage is above 10.
            partDispenser.SpawnBrokenPart(damageAccepted, collisionPosition, true);

            if(damageAccepted > 10)
            {
                SpawnWreckageParts(damageAccepted);
            }
        }
    }

    void SpawnWreckageParts(float hit)
    {
        //get sprite from the pool
        GameObject carPart = WreckagePool.nextThing;
        carPart.transform.position = myTransform.position;

        //add rigidbody
        Rigidbody2D rb;
        rb = carPart.GetComponent<Rigidbody2D>();
        // Uses the same launch shape as car hits in BrokenPartDispenser: forward with the car's
        // speed and upward with the hit strength, each part scaled at random.
        Vector2 force = (Vector2.right * (CarInfo.Speed + 1f)) * UnityEngine.Random.Range(0.3f, 1f) + (Vector2.up * hit) * UnityEngine.Random.Range(0.5f, 0.8f);
        rb.AddForce(force, ForceMode2D.Impulse);
    }

    public void FixDealer(int fix)
    {
        Health = Health + fix;

        if (Health > 100)
        {
            Health = 100;
        }

        UpdateGraphics(false, false, myTransform.position);

        // Whichever branch runs, the sprite is enabled after this step.
        if (!LoosingObject || !spriteRenderer.enabled)
        {
            spriteRenderer.enabled = true;
        }
    }

    void UpdateGraphics(bool breakCar, bool checkIfUnderGround ,Vector3 collisionPosition)
    {
        // Breaking picks the variation whose damage value is the smallest one above health; fixing
        // picks the largest one at or below health. With values 75, 50 and 25 and a health of 40,
        // breaking picks 50 and fixing picks 25. If no value matches, the sprite stays as it is.
        float closeness = 100f;

        if (breakCar)
        {
            for (int i = 0; i < partsCount; i++)
            {
                var b = partGraphics.PartVariations[i].damage;

                //check if this part is closer to current health
                if (Health < b && closeness > b - Health)
                {
                    closeness = b - Health;
                    currentPartIndex = i;
                    spriteRenderer.sprite = partGraphics.PartVariations[currentPartIndex].sprite;

                    // Collider changes ease in over DestructionWait instead of jumping to the new
                    // size.
                    if (damageCollider.radius != partGraphics.PartVariations[currentPartIndex].colliderRadius || damageCollider.offset != partGraphics.PartVariations[currentPartIndex].colliderOffset)
                    {
                        StartCoroutine(ResizeCollider(damageCollider.radius, partGraphics.PartVariations[currentPartIndex].colliderRadius, damageCollider.offset, partGraphics.PartVariations[currentPartIndex].colliderOffset));
                    }
                         
                    if (checkIfUnderGround)
                    {
                        StartCoroutine("CheckIfUnderGround", collisionPosition);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < partsCount; i++)
            {
                var b = partGraphics.PartVariations[i].damage;

                //check if this part is closer to current health
                if (Health >= b && closeness > Health - b)
                {
                    closeness = Health - b;
                    currentPartIndex = i;
                    spriteRenderer.sprite = partGraphics.PartVariations[currentPartIndex].sprite;
                    if (damageCollider.radius != partGraphics.PartVariations[currentPartIndex].colliderRadius || damageCollider.offset != partGraphics.PartVariations[currentPartIndex].colliderOffset)
                    {
                        StartCoroutine(ResizeCollider(damageCollider.radius, partGraphics.PartVariations[currentPartIndex].colliderRadius, damageCollider.offset, partGraphics.PartVariations[currentPartIndex].colliderOffset));
                    }
                    if (checkIfUnderGround)
                    {
                        StartCoroutine("CheckIfUnderGround", collisionPosition);
                    }
                }
            }
        }
    }

    IEnumerator ResizeCollider(float startRadius, float targetRadius, Vector2 startOffset, Vector2 targetOffset)
    {
        float timex = 0f;
        float currentTime = 0;
        float radius = 0;

        while (currentTime < DestructionWait)
        {
            // The Lerp factor comes from elapsed time: with a wait of 0.1 seconds, 0.05 seconds
            // elapsed gives the halfway values.
            timex = currentTime / DestructionWait;
            radius = Mathf.Lerp(startRadius, targetRadius, timex);
            Vector2 offsetPos = Vector2.Lerp(startOffset, targetOffset, timex);
            damageCollider.radius = radius;
            damageCollider.offset = offsetPos;

            currentTime += Time.deltaTime;
            yield return null;
        }
        yield break;
    }

    IEnumerator CheckIfUnderGround(Vector3 collisionPosition)
    {
        yield return new WaitForSeconds(0.2f);

        // Casts upward from the hit point using layer mask 1, which is the Default layer only. If
        // terrain is found above, the point is underground, and the damage collider is turned off.
        RaycastHit2D hit = Physics2D.Raycast(collisionPosition, Vector2.up * 10f, Mathf.Infinity, 1);
        if (hit.collider != null)
        {            
            if (hit.collider.gameObject.name == "New Terrain2D" || hit.collider.CompareTag("terrain"))
            {
                damageCollider.enabled = false;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Clears breaking after the given delay so the next hit can count.
    /// </summary>
    IEnumerator resetBreaking(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        breaking = false;
    }

    IEnumerator resetWreckageSpawning(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        spawningWreckages = false;
    }    
}
