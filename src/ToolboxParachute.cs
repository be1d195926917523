/*
 * Pushes a parachute-carried toolbox left with a steady force and hides it when it touches the car
 * or terrain. Start records the initial transform so that Reset can restore it and re-enable the
 * object. Hiding either vanishes at once with a particle burst or shrinks the parachute out over
 * 0.3 seconds.
 */
using UnityEngine;
using System;
using System.Collections;

public class ToolboxParachute : MonoBehaviour {

    ParticleSystem blingBling;

    Vector3 initPosition;
    Quaternion initRotation;
    Vector3 initScale;
    Rigidbody2D rb;
    Collider2D chuteCollider;
    /// <summary>
    /// Added every physics step, so the leftward push is continuous and independent of frame rate.
    /// </summary>
    Vector2 windDirection = new Vector2(-4, 0);


    void Start()
    {
        blingBling = GetComponentInChildren<ParticleSystem>();
        rb = GetComponent<Rigidbody2D>();
        initPosition = this.transform.localPosition;
        initRotation = this.transform.rotation;
        initScale = this.transform.localScale;
        chuteCollider = GetComponent<Collider2D>();
    }

    void FixedUpdate()
    {
        rb.AddForce(windDirection);
    }

    /// <summary>
    /// Re-enables the collider and physics and restores the saved transform, so the object can fall
    /// again.
    /// </summary>
    public void Reset()
    {
       chuteCollider.enabled = true;
       this.gameObject.SetActive(true);
       rb.isKinematic = false;
        this.transform.localPosition = initPosition;
        this.transform.rotation = initRotation;
        this.transform.localScale = initScale;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.transform.root.CompareTag("Car Container") || collider.gameObject.CompareTag("terrain"))
        {
            // The magnet area also sits under the car, so it is excluded here.
            if (!collider.CompareTag("prizeMagnetArea"))
            {
                HideParachute();
            }
        }

    }

    public void HideParachute(Boolean immediateVanish = true)
    {
        if (immediateVanish)
        {
            // Out from under the parachute, so that switching it off does not stop the burst.
            blingBling.transform.SetParent(transform.parent);
            // Offsets the particles 5 units along negative z before playing them.
            blingBling.transform.position = transform.position + Vector3.back * 5;
            blingBling.Play();
            gameObject.SetActive(false);
            chuteCollider.enabled = false;
            rb.isKinematic = true;
        }
        else
        {
            // The gradual path runs only on an active object, because a coroutine cannot start on
            // an inactive one.
            if (gameObject.activeSelf)
            { 
                chuteCollider.enabled = false;
                StartCoroutine("ScaleOut");
            }
        }
    }

    /// <summary>
    /// Over 0.3 s, width eases to one third and height to zero; the object is then deactivated and
    /// its body made kinematic.
    /// </summary>
    IEnumerator ScaleOut()
    {
        float duration = 0.3f;
        float currentTime = 0;
        float xScale = 0;
        float yScale = 0;

        while (currentTime < duration)
        {
            xScale = Mathf.Lerp(initScale.x, initScale.x / 3f, currentTime / duration);
            yScale = Mathf.Lerp(initScale.y, 0.0f, currentTime / duration);
            // The z scale is set to 0; Reset restores the saved scale.
            transform.localScale = new Vector3(xScale, yScale, 0);

            currentTime += Time.deltaTime;
            yield return null;

        }

        gameObject.SetActive(false);
        rb.isKinematic = true;
    }

}
