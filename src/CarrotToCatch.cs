/*
 * The invisible target a Tornado chases. The Tornado sets its Speed, Direction and
 * OffsetAboveRoad and starts it with moveCarrot; from then on it moves along Direction at Speed
 * units a second and keeps OffsetAboveRoad above the road below or above it, found by rays that
 * look for a collider named New Terrain2D or tagged terrain. Where no road is found (past the
 * road's end, or in the one unit gap between two blocks) it keeps its height.
 */
using UnityEngine;

public class CarrotToCatch : MonoBehaviour
{
    public float Speed;
    public float OffsetAboveRoad;
    public Vector2 Direction = Vector2.right;

    /// <summary>
    /// While false the target stays where it is put.
    /// </summary>
    public bool moveCarrot;

    private Transform myTransform;

    void Awake()
    {
        myTransform = transform;
    }

    void Update()
    {
        if (moveCarrot)
        {
            Vector2 position = new Vector2(myTransform.position.x, myTransform.position.y) + Direction * Speed * Time.deltaTime;

            float roadHeight;
            if (FindRoadHeight(position, out roadHeight))
            {
                position.y = roadHeight + OffsetAboveRoad;
            }

            myTransform.position = new Vector3(position.x, position.y, myTransform.position.z);
        }
    }

    /// <summary>
    /// Looks for the road straight above the position first (the target starts below the road,
    /// at y 0), then straight below it; the nearest road hit counts.
    /// </summary>
    private bool FindRoadHeight(Vector2 position, out float roadHeight)
    {
        roadHeight = 0f;

        RaycastHit2D[] hits = Physics2D.RaycastAll(position, Vector2.up);
        for (int i = 0; i < hits.Length; i++)
        {
            if (IsRoad(hits[i].collider))
            {
                roadHeight = hits[i].point.y;
                return true;
            }
        }

        hits = Physics2D.RaycastAll(position, Vector2.down);
        for (int i = 0; i < hits.Length; i++)
        {
            if (IsRoad(hits[i].collider))
            {
                roadHeight = hits[i].point.y;
                return true;
            }
        }

        return false;
    }

    private bool IsRoad(Collider2D hitCollider)
    {
        return hitCollider != null && (hitCollider.gameObject.name == "New Terrain2D" || hitCollider.CompareTag("terrain"));
    }
}
