/*
 * Removes its object three seconds after a collision; every collision starts another timer, and
 * the first one to finish destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class arsedestroyer : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {

        StartCoroutine(destroyAfter(3f));
    }

    private IEnumerator destroyAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Destroy(gameObject);
    }
}
