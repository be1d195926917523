/*
 * Breaks a piece of wreckage in two when it first hits something: an original with wreckageSpatter
 * false makes a half-size inactive copy of itself in Start, and on collision it shrinks to half
 * size and activates the copy at its position. Both pieces disable themselves after a random delay
 * of up to three seconds following their latest collision, or at once when they fall below y=0.
 * The original goes back to full scale when it vanishes.
 */
using System;
using UnityEngine;

public class WreckagePart : MonoBehaviour
{
    private GameObject wreckageSpatterGO;
    private Vector3 halfScale;
    private Vector3 fullScale;

    /// <summary>
    /// False only on originals that should split; the copy is set to true, so its own Start, which
    /// runs when it is first activated, does not clone again.
    /// </summary>
    public bool wreckageSpatter = true;

    private void Update()
    {
        // If the part is outside of the camera view
        if (transform.position.y < 0) // HOX! HARDCODING
        {
            wreckageVanisher();
        }
    }

    private void Start()
    {
        if (!wreckageSpatter)
        {
            // Saved so wreckageVanisher can restore the size that the collision halves.
            fullScale = transform.localScale;
            halfScale = transform.localScale / 2;

            wreckageSpatterGO = Instantiate(transform.gameObject);
            // The copy shares the original's parent, so both live in the same hierarchy.
            wreckageSpatterGO.transform.parent = transform.parent;
            wreckageSpatterGO.GetComponent<WreckagePart>().wreckageSpatter = true;

            wreckageSpatterGO.transform.localScale = halfScale;
            wreckageSpatterGO.SetActive(false);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!wreckageSpatter)
        {

            // halfScale is fixed, so later collisions never shrink the original below half of its
            // starting size; they only move the copy and restart the vanish timer.
            transform.localScale = halfScale;

            wreckageSpatterGO.transform.position = transform.position;
            wreckageSpatterGO.SetActive(true);

            CancelInvoke("wreckageVanisher");
            // Each collision restarts the timer; Random.value * 3 gives a delay from 0 to 3
            // seconds.
            Invoke("wreckageVanisher", UnityEngine.Random.value * 3f);
        }
        else
        {

            CancelInvoke("wreckageVanisher");
            Invoke("wreckageVanisher", UnityEngine.Random.value * 3f);

        }
    }

    /// <summary>
    /// Also called from Update when the part drops below y=0.
    /// </summary>
    public void wreckageVanisher()
    {
        if (!wreckageSpatter)
        {
            transform.localScale = fullScale;
        }
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Drops any pending vanish call, so a reactivated part does not disappear from an old
        // timer.
        CancelInvoke();
    }
}
