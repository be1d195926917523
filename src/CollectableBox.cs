/*
 * Drives a dropped supply crate through its life: it falls under a parachute, the parachute is
 * hidden once the crate touches terrain or slows below a speed threshold, and collecting the crate
 * hides it and raises a static event. Reset re-arms the crate for reuse by restoring its
 * renderers, colliders and physics and restarting the landing poll. CollectAndHide undoes those
 * steps and stops the poll. The collision check and the poll both call HideParachute(false) on the
 * same ToolboxParachute, so either one can end the descent first.
 */
using UnityEngine;

public class CollectableBox : MonoBehaviour
{
    public delegate void VittuSaatana();
    /// <summary>
    /// Static, so every subscriber hears every crate being collected; the collected flag limits it
    /// to one raise per collection.
    /// </summary>
    public static event VittuSaatana OnItemCollect;
    public GameObject Parachute;

    // Cached components
    protected SpriteRenderer[] sprites;
    protected Rigidbody2D rb;

    protected Vector3 initPosition;
    protected Quaternion initRotation;
    protected Vector3 initScale;
    protected bool collected;
    protected GameObject target;

    /// <summary>
    /// Caches the child sprite renderers and the rigidbody once; the null checks keep any values
    /// already set.
    /// </summary>
    void Awake()
    {
        if (sprites == null)
        {
            sprites = GetComponentsInChildren<SpriteRenderer>();
        }
        if (rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }
    }

    void Update()
    {
        if (target != null)
        {
            // Moves at most 0.6 world units per frame toward the target, so the pull speed depends
            // on frame rate; a null target leaves the crate to physics.
            transform.position = Vector3.MoveTowards(transform.position, target.transform.position, 0.6f);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {                
        if (collision.gameObject.CompareTag("terrain"))
        {
            if(Parachute)
            {
                CancelInvoke("CheckIfLanded");
                Parachute.GetComponent<ToolboxParachute>().HideParachute(false);
            }
            else
            {
                print("TODO RÄJÄYTÄ TYÖKALUT ILMOILLE jos boksi osuu ilman varjoa maahan");
            }
        }
        
    }

    public void Reset()
    {
        CancelInvoke("CheckIfLanded");
        // Polls every 0.4 seconds after a one-second delay; cancelling first keeps repeated Resets
        // from stacking several polls.
        InvokeRepeating("CheckIfLanded", 1f, 0.4f);
        target = null;
        if (sprites != null)
        {
            foreach (SpriteRenderer sprite in sprites)
            {
                sprite.enabled = true;
            }
        }
        foreach (Collider2D collider in GetComponents<Collider2D>())
        {
            collider.enabled = true;
        }
        rb.velocity = Vector2.zero;
        rb.isKinematic = false;
        collected = false;

        transform.localPosition = initPosition;
        transform.rotation = initRotation;
        transform.localScale = initScale;      
    }
    void CheckIfLanded()
    {
        // A speed under 3 units per second counts as landed; e.g. a velocity of (1, -2) has a
        // magnitude of about 2.24, so the parachute is hidden.
        if(Parachute && rb.velocity.magnitude < 3f)
        {            
            Parachute.GetComponent<ToolboxParachute>().HideParachute(false);           
        }       
    }

    public void CollectAndHide()
    {
        // The flag makes a second call do nothing, so the event and the hiding run once until
        // Reset clears it.
        if (!collected)
        {
            foreach (Collider2D collider in GetComponents<Collider2D>())
            {
                collider.enabled = false;
            }
            if (OnItemCollect != null) OnItemCollect();
            collected = true;
            if (sprites != null)
            {
                foreach (SpriteRenderer sprite in sprites)
                {
                    sprite.enabled = false;
                }
            }
            // Kinematic keeps gravity and collisions from moving the hidden crate.
            rb.isKinematic = true;
            CancelInvoke("CheckIfLanded");
            if (Parachute)
            {
                Parachute.GetComponent<ToolboxParachute>().HideParachute(false);
            }
        }
    }
}
