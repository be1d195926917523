/*
 * A repair pickup. Any collider under a Car Container root collects it, while a prize-magnet area
 * only makes it the magnet target when that booster is active.
 */
using UnityEngine;

using Bellaria.AnalyticsSystem;

public class Toolbox : CollectableBox {

    /// <summary>
    /// Records the initial transform into the inherited fields.
    /// </summary>
    void Start()
    {
        sprites = GetComponentsInChildren<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        initPosition = this.transform.localPosition;
        initRotation = this.transform.rotation;
        initScale = this.transform.localScale;
    }

	void OnTriggerEnter2D( Collider2D collider){
        if (collider.transform.root.CompareTag("Car Container") && !collider.CompareTag("prizeMagnetArea"))
        {
            Collect();
            
        }
        else
        if(collider.CompareTag("prizeMagnetArea") && BoosterHandler.prizeMagnet == true && collected == false)
        {
            target = collider.gameObject;
        }
	}


    public void Collect()
    {
        // The collected flag makes repeat triggers do nothing. Each pickup hides the box, logs an
        // analytics event, repairs vital car parts by the configured amount and plays the repair
        // feedback.
        if (!collected)
        {
            CollectAndHide();

            CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "ToolBox");

            int fixAmount = EccuGenerator.instance.ToolFixValue;

            CarHealth.instance.FixVitalCarParts(fixAmount);

            AnimationManager.instance.PlayFeedback(Enums.Feedback.Repair);
        }
    }
}
