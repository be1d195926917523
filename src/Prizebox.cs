/*
 * A collectable prize box that records its initial local position, rotation and scale on Awake.
 * Touching any collider of the car's root "Car Container", other than the magnet area, collects
 * it: it counts a packet, sends analytics and plays feedback. Touching the magnet area while the
 * prize-magnet booster is active makes the magnet object its target instead.
 */
using UnityEngine;

public class Prizebox : CollectableBox
{
    void Awake()
    {
        sprites = GetComponentsInChildren<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();

        initPosition = transform.localPosition;
        initRotation = transform.rotation;

        initScale = transform.localScale;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.transform.root.CompareTag("Car Container") && !collider.CompareTag("prizeMagnetArea"))
        {
            Collect();
        }
        else if (collider.CompareTag("prizeMagnetArea") && BoosterHandler.prizeMagnet && !collected)
        {
            target = collider.gameObject;
        }
    }

    public void Collect()
    {
        // Collection is skipped once collected is set, so the packet is counted only once.
        if (!collected)
        {
            Bellaria.AnalyticsSystem.CustomAnalyticEvents.SendCustomData("GameEvent","game_box","Prize");
            PlayerProgression.PacketCount++;
            target = null;
            CollectAndHide();
            AnimationManager.instance.PlayFeedback(Enums.Feedback.Giftbox);
        }
    }
}
