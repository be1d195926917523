/*
 * Picks one booster at random when the car touches the box and applies it through BoosterHandler's
 * static fields and methods. Awake copies the inspector rows into a dictionary keyed by booster
 * type and into a key list. As a result, each configured type is equally likely, and the sprite
 * for the UI icon is a direct lookup. A touch by the car body collects the box; a touch by the
 * prize magnet area only records that collider as target, and only while the magnet booster is on.
 * Collect does nothing when collected is already true, so a box pays out once.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Bellaria.AnalyticsSystem;

public class Boosterbox : CollectableBox
{
    [Serializable]
    public struct Row
    {
        public Sprite sprite;
        public Enums.BoosterItems booster;
    }

    /// <summary>
    /// Each booster type may appear in only one row, because Awake adds the rows with
    /// Dictionary.Add, which throws on a duplicate key.
    /// </summary>
    public Row[] boosters = new Row[1];
    Dictionary<Enums.BoosterItems, Sprite> availableBoosters = new Dictionary<Enums.BoosterItems, Sprite>();
    List<Enums.BoosterItems> keyList;

    void Awake()
    {
        // These fields are not declared here, so they come from CollectableBox; the starting
        // transform is saved into them.
        sprites = GetComponentsInChildren<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        initPosition = transform.localPosition;
        initRotation = transform.rotation;
        initScale = transform.localScale;

        foreach (Row b in boosters)
        {
            availableBoosters.Add(b.booster, b.sprite);
        }
        // Random.Range with int arguments excludes the upper bound, so it draws indices 0 to
        // Count-1 from this list. With one row, the same booster is always chosen.
        keyList = new List<Enums.BoosterItems>(availableBoosters.Keys);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // A collider under the car tagged prizeMagnetArea would pass the root check, so it is
        // excluded here and cannot collect the box by itself.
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
        if (!collected)
        {
            // Clearing target drops any magnet reference set in OnTriggerEnter2D before the box is
            // hidden.
            target = null;
            CollectAndHide();
            Enums.BoosterItems selectedBooster = keyList[UnityEngine.Random.Range(0, keyList.Count)];
            BoosterHandler.lastBooster = selectedBooster;

            switch (selectedBooster)
            {
                case Enums.BoosterItems.SpeedBonus:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "Speed");
                    // Permanent boosters multiply the static values, so repeat pickups compound:
                    // two speed boxes give 1.3 × 1.3 = 1.69.
                    BoosterHandler.speedBoost = BoosterHandler.speedBoost * 1.3f;
                    break;

                case Enums.BoosterItems.GlideBonus:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "Glide");
                    BoosterHandler.glideBoost = BoosterHandler.glideBoost * 1.3f;
                    break;

                case Enums.BoosterItems.Downforce:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "DownForce");
                    BoosterHandler.downforceBoost = BoosterHandler.downforceBoost * 1.2f;
                    break;

                case Enums.BoosterItems.LandingBoost:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "Landing");
                    BoosterHandler.landingBoost = BoosterHandler.landingBoost * 1.4f;
                    break;

                case Enums.BoosterItems.BoosterOneShot:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "BoostOneShot");
                    // One-shot boosters pass a duration in seconds, and BoosterHandler ends them
                    // later through Invoke.
                    BoosterHandler.Booster(1);
                    break;

                case Enums.BoosterItems.FlyingOneShot:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "FlyingOneShot");
                    BoosterHandler.flyToMoon(10);
                    break;

                case Enums.BoosterItems.PrizePicker:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "PrizePicker");
                    BoosterHandler.increasePrizeMagnetRadius();
                    break;

                case Enums.BoosterItems.LevelTripBonus:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "LevelTripBonus");
                    // This bonus adds instead of multiplying, so three boxes give 1.3.
                    BoosterHandler.levelTripMultiplier = BoosterHandler.levelTripMultiplier + 0.1f;
                    break;

                case Enums.BoosterItems.DamageReducer:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "DamageReducer");
                    BoosterHandler.DamageReducer(2f);
                    break;

                case Enums.BoosterItems.ImmortalityOneShot:
                    CustomAnalyticEvents.SendCustomData("GameEvent", "game_box", "ImmortalityOneShot");
                    BoosterHandler.Immortality(10);
                    break;

            }

            // The chosen type always comes from keyList, so the sprite lookup always finds a key.
            UIManagerGame.instance.addNewBooster(availableBoosters[selectedBooster], selectedBooster);
        }
    }
}
