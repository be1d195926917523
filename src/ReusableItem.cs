/*
 * Base behaviour for pickups that are reused along the track and set back onto the ground.
 * UpdatePosition and UpdatePositionSafe cast rays up and then down from the item to find a
 * collider named New Terrain2D or tagged terrain. They place the item offset above the hit and
 * re-enable its sprite and collider. While the rays are cast the item sits on layer 2, so they do
 * not hit its own collider, and its layer is restored afterwards. CheckPositionOK keeps stepping
 * the item ten units right until no other object with the given tag lies within five units.
 */
using UnityEngine;

public class ReusableItem : MonoBehaviour
{
    public Transform Player;


    protected bool collected;
    protected float offset;
    protected SpriteRenderer spriteRenderer;
    public LayerMask layerToCheck;
    public float firstBoxSpawnDistance;
    public bool firstBoxSpawned = true;

    void Start()
    {
        // etsii autow vaan jos ei oo jo annettu ajettavan pelaajan autoa(eli starttimestä)
        if (Player == null)
        {
            // The car is looked up only when no Player was assigned beforehand.
            Player = FindObjectOfType<Car>().transform;
        }
    }

    public void CheckPositionOK(string overlappingTag)
    {
        UpdatePositionSafe(gameObject.layer);
        if (CheckOverlapping(overlappingTag, 5f))
        {                    
            // Y is set to 0 here, and the recursive call then moves the item up or down to the
            // terrain at the new x.
            transform.position = new Vector2(transform.position.x + 10f, 0);
            CheckPositionOK(overlappingTag);
        }
    }

    // Check if another object with the given tag lies within the overlap radius
    public bool CheckOverlapping(string tagToCompare, float overlapCheckRadius)
    {
        bool due = false;
        // Only colliders on layerToCheck within the radius are considered.
        Collider2D[] overlappingColliders = Physics2D.OverlapCircleAll(transform.position, overlapCheckRadius, layerToCheck);
        foreach(Collider2D overlappingCollider in overlappingColliders)
        {
            // The hit's root is compared with this transform, so when the item is a root object,
            // colliders in its own hierarchy are skipped.
            if(overlappingCollider.CompareTag(tagToCompare) && overlappingCollider.transform.root.GetInstanceID() != this.transform.GetInstanceID())
            {
                due = true;
            }
        }
        return due;
    }
    // Check if object has steep placement
    public bool CheckSteepPlacement(int previousY, int currentY)
    {
        bool isSteepPlacement = false;
        // The test is strict: heights 10 and 4 differ by 6 and are not steep, while 10 and 3 are
        // steep.
        if(Mathf.Abs(previousY - currentY) > 6)         
        {
            isSteepPlacement = true;
        }
        return isSteepPlacement;
    }

    public virtual void UpdatePosition(int currentLayer)
    {
        // updates the layer, raycast does not work with the wrong layer (sticks it inside the map, reusable object goes in the way of other objects easily)
        gameObject.layer = 2; // 2 = ignore raycast layer
        // The upward cast comes first, so an item lying below the ground line is moved up onto it.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.up);
        if (hit.collider != null)
        {
            // Only the first collider the ray meets is checked; anything else in the way sends
            // control on to the downward cast.
            if (hit.collider.gameObject.name == "New Terrain2D" || hit.collider.CompareTag("terrain"))
            {
                transform.position = new Vector3(transform.position.x, hit.point.y + offset, transform.position.z);
                collected = false;
                if (spriteRenderer != null)
                {
                    spriteRenderer.enabled = true;
                }

                if (GetComponent<Collider2D>() != null)
                {
                    GetComponent<Collider2D>().enabled = true;
                }
                // updates the layer, raycast does not work with the wrong layer (sticks it inside the map, reusable object goes in the way of other objects easily)
                gameObject.layer = currentLayer;
                // The layer is restored before returning, and the return skips the downward cast
                // once the item is placed.
                return;
            }
        }
        // The downward cast is for an item above the ground; if it also misses terrain, the item
        // keeps its position and its hidden state.
        hit = Physics2D.Raycast(transform.position, Vector2.up * -1); 
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.name == "New Terrain2D" || hit.collider.CompareTag("terrain"))
            {
                transform.position = new Vector3(transform.position.x, hit.point.y + offset, transform.position.z);
                collected = false;
                if (spriteRenderer != null)
                {
                    spriteRenderer.enabled = true;
                }

                if (GetComponent<Collider2D>() != null)
                {
                    GetComponent<Collider2D>().enabled = true;
                }
            }
        }
        // updates the layer, raycast does not work with the wrong layer (sticks it inside the map, reusable object goes in the way of other objects easily)
        gameObject.layer = currentLayer;
    }

    public void UpdatePositionSafe(int currentLayer)
    {
        // updates the layer, raycast does not work with the wrong layer (sticks it inside the map, reusable object goes in the way of other objects easily)
        gameObject.layer = 2; // 2 = ignore raycast layer

        // RaycastAll with mask 1 sees only the Default layer up to 2000 units and returns every
        // hit, so terrain is found even behind other colliders on that layer.
        RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, Vector2.up, 2000f, 1);
        if (hit.Length > 0)
        {

            for (int i = 0; i < hit.Length; i++)
            {
                // Every terrain hit moves the item, so when there are several hits the last one in
                // the array sets the height.
                if (hit[i].collider.gameObject.name == "New Terrain2D" || hit[i].collider.CompareTag("terrain"))
                {
                    // The two-argument Vector3 sets z to 0.
                    transform.position = new Vector3(transform.position.x, hit[i].point.y + offset);
                    collected = false;
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.enabled = true;
                    }

                    if (GetComponent<Collider2D>() != null)
                    {
                        GetComponent<Collider2D>().enabled = true;
                    }
                }
            }
        }
        else // raycast hit.length == 0 eikä ole collisionia ylöspäin
        {
            // The downward cast runs only when the upward cast hit nothing at all; an upward hit
            // that contains no terrain skips it.
            hit = Physics2D.RaycastAll(transform.position, Vector2.down, 2000f, 1);

            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider.gameObject.name == "New Terrain2D" || hit[i].collider.CompareTag("terrain"))
                {
                    transform.position = new Vector3(transform.position.x, hit[i].point.y + offset);
                    collected = false;
                    if (spriteRenderer != null)
                    {
                        spriteRenderer.enabled = true;
                    }

                    if (GetComponent<Collider2D>() != null)
                    {
                        GetComponent<Collider2D>().enabled = true;
                    }
                }
            }
        }
        // updates the layer, raycast does not work with the wrong layer (sticks it inside the map, reusable object goes in the way of other objects easily)
        gameObject.layer = currentLayer;
    }
}
