/*
 * Damages the car and pushes it for as long as a car body with a Rigidbody2D stays in contact, so
 * the damage repeats on every physics step of that contact.
 */
using UnityEngine;

public class Bouncer : MonoBehaviour
{
    private Vector2 force;

    public void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.transform.root.CompareTag("Car Container") && !collision.transform.CompareTag("prizeMagnetArea"))
        {
            if (collision.transform.GetComponent<Rigidbody2D>())
            {
                CarHealth.instance.BreakVitalCarParts(50f);
                CarHealth.instance.BreakWheels(10f);
                // The push scales with the car's world y: at y = 2 the force is (10, -6).
                force = (Vector2.down * collision.transform.position.y) * 3f + (Vector2.right * collision.transform.position.y) * 5f;
                collision.transform.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Force);
            }
        }
    }
}
