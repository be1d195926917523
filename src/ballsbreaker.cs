/*
 * Releases a group of held objects when the player's car enters this trigger, by making every
 * direct child's Rigidbody2D dynamic; snowball also calls BreakBalls on its parent by message.
 */
using UnityEngine;

public class ballsbreaker : MonoBehaviour
{
    void BreakBalls()
    {

        foreach (Transform child in transform)
        {
            // Each direct child needs a Rigidbody2D, or this line throws.
            child.GetComponent<Rigidbody2D>().isKinematic = false;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.root.CompareTag("Car Container"))
        {
            BreakBalls();
        }
    }
}
