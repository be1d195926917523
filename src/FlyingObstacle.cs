/*
 * A pooled obstacle that FlyingObstaclesDispenser throws ahead of the car. EnableObject sets it up
 * from an Obstacle: position, rigidbody values, the scale of its child Sprite, a circle or a square
 * collider and that collider's bounciness. When it hits the car it raises OnHitSound with its
 * sound (BobSoundManager plays it); a breakable one then disables itself, which hands it back to
 * its pool through PoolMember.OnDisable.
 */
using UnityEngine;

public class FlyingObstacle : MonoBehaviour
{
    public delegate void HitSoundEventHandler(FMODAsset sound);
    public static event HitSoundEventHandler OnHitSound;

    private Rigidbody2D rb;
    private CircleCollider2D circleCollider;
    private BoxCollider2D boxCollider;
    private Transform spriteTransform;

    // Every obstacle has its own material, so the bounciness of one doesn't change the others
    private PhysicsMaterial2D bounceMaterial;

    private bool breakable;
    private FMODAsset sound;

    void Awake()
    {
        CacheComponents();
    }

    public void EnableObject(Obstacle o)
    {
        CacheComponents();

        transform.position = new Vector3(o.position.x, o.position.y, transform.position.z);
        transform.rotation = Quaternion.identity;

        if (spriteTransform != null)
        {
            spriteTransform.localScale = new Vector3(o.scale.x, o.scale.y, spriteTransform.localScale.z);
        }

        // A reused obstacle starts still
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0f;
        rb.mass = o.mass;
        rb.drag = o.linearDrag;
        rb.angularDrag = o.angularDrag;
        rb.gravityScale = o.gravity;

        if (o.roundObject)
        {
            if (circleCollider == null)
            {
                circleCollider = gameObject.AddComponent<CircleCollider2D>();
            }
            circleCollider.radius = o.colliderRadius;
            circleCollider.enabled = true;

            if (boxCollider != null)
            {
                boxCollider.enabled = false;
            }
        }
        else if (o.squareObject)
        {
            if (boxCollider == null)
            {
                boxCollider = gameObject.AddComponent<BoxCollider2D>();
            }
            boxCollider.size = new Vector2(o.sideLength, o.sideLength);
            boxCollider.enabled = true;

            if (circleCollider != null)
            {
                circleCollider.enabled = false;
            }
        }

        bounceMaterial.bounciness = o.bounciness;
        foreach (Collider2D obstacleCollider in GetComponents<Collider2D>())
        {
            obstacleCollider.sharedMaterial = bounceMaterial;
        }

        breakable = o.breakable;
        sound = o.sound;

        gameObject.SetActive(true);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.root.CompareTag("Car Container"))
        {
            // no sound asset, nothing to play
            if (OnHitSound != null && sound != null)
            {
                OnHitSound(sound);
            }

            if (breakable)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void CacheComponents()
    {
        if (rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
            if (rb == null)
            {
                rb = gameObject.AddComponent<Rigidbody2D>();
            }
        }
        if (circleCollider == null)
        {
            circleCollider = GetComponent<CircleCollider2D>();
        }
        if (boxCollider == null)
        {
            boxCollider = GetComponent<BoxCollider2D>();
        }
        if (spriteTransform == null)
        {
            spriteTransform = transform.FindChild("Sprite");
        }
        if (bounceMaterial == null)
        {
            bounceMaterial = new PhysicsMaterial2D();
        }
    }
}
