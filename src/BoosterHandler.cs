/*
 * Keeps the run's booster state in static fields that other scripts read, and times the short-term
 * boosters. Each timed booster sets its flag and schedules its disabler with Invoke on the single
 * instance. If that booster is already active, it first removes the previous UI icon and cancels
 * the pending disabler, so a repeat pickup restarts the timer instead of stacking. Awake must run
 * before any static call, because those calls go through instance. OnDisable puts the multipliers
 * back to 1 and clears the flags and prizeMagnet, so the next run starts from neutral values.
 */
using UnityEngine;

public class BoosterHandler : MonoBehaviour
{
    public static float speedBoost = 1f;
    public static float glideBoost = 1f;
    public static float downforceBoost = 1f;
    public static float landingBoost = 1f;
    public static float levelTripMultiplier = 1f;
    /// <summary>
    /// Flat amount that CarPartsBreaker subtracts from impact speed; it starts at 0 and only grows
    /// through DamageReducer.
    /// </summary>
    public static float damageReducer;

    public static bool boosterShortTerm;
    public static bool flyingShortTerm;
    public static bool immortalityShortTerm;
    public static Enums.BoosterItems lastBooster;

    /// <summary>
    /// Handlers receive true when flight starts and false when it ends.
    /// </summary>
    public delegate void Copter(bool play);
    public static event Copter OnCopter;

    public static bool prizeMagnet;
    CircleCollider2D prizeMagnetCollider;

    public static BoosterHandler instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        prizeMagnetCollider = GetComponent<CircleCollider2D>();
        prizeMagnetCollider.enabled = false;
        OnCopter(false);
    }

    public static void flyToMoon(float time)
    {
        if (flyingShortTerm)
        {
            UIManagerGame.instance.disappearBooster(Enums.BoosterItems.FlyingOneShot);
            instance.CancelInvoke("FlyDisabler");
        }
        flyingShortTerm = true;
        Car.instance.TogglePropellerAnimation(true);
        Propeller.instance.ToggleCollider(true);
        // Invoke and CancelInvoke find the method by its name string, so renaming FlyDisabler
        // breaks all of these calls.
        instance.Invoke("FlyDisabler", time);
        OnCopter(true);
    }

    public void FlyDisabler()
    {
        instance.CancelInvoke("FlyDisabler");
        flyingShortTerm = false;
        Car.instance.TogglePropellerAnimation(false);
        Propeller.instance.ToggleCollider(false);
        UIManagerGame.instance.disappearBooster(Enums.BoosterItems.FlyingOneShot);
        OnCopter(false);
    }

    public static void Immortality(float time)
    {
        if (immortalityShortTerm)
        {
            UIManagerGame.instance.disappearBooster(Enums.BoosterItems.ImmortalityOneShot);
            instance.CancelInvoke("ImmortalityDisabler");
        }
        immortalityShortTerm = true;
        instance.Invoke("ImmortalityDisabler", time);
    }

    void ImmortalityDisabler()
    {
        immortalityShortTerm = false;
        UIManagerGame.instance.disappearBooster(Enums.BoosterItems.ImmortalityOneShot);
    }

    public static void Booster(float time)
    {
        if (boosterShortTerm)
        {
            UIManagerGame.instance.disappearBooster(Enums.BoosterItems.BoosterOneShot);
            instance.CancelInvoke("BoosterDisabler");
        }
        boosterShortTerm = true;
        GameEvents.instance.UseStaticBoost(time);
        instance.Invoke("BoosterDisabler", time);
    }

    void BoosterDisabler()
    {
        boosterShortTerm = false;
        UIManagerGame.instance.disappearBooster(Enums.BoosterItems.BoosterOneShot);
    }

    public static void increasePrizeMagnetRadius()
    {
        if (!instance.prizeMagnetCollider.enabled)
        {
            instance.prizeMagnetCollider.enabled = true;
            prizeMagnet = true;
        }
        // The first pickup turns the collider on, and every pickup grows the radius by 10%: a
        // radius of 2 becomes 2.2, then 2.42.
        instance.prizeMagnetCollider.radius = instance.prizeMagnetCollider.radius * 1.1f;
    }

    public static void DamageReducer(float damageToReduce)
    {
        // The check runs before the addition, so the total can pass 15 once. From 14, adding 2
        // gives 16, and after that every call does nothing.
        if (damageReducer < 15)
        {
            damageReducer = damageReducer + damageToReduce;
        }
    }

    void OnDisable()
    {
        speedBoost = 1f;
        glideBoost = 1f;
        downforceBoost = 1f;
        landingBoost = 1f;
        levelTripMultiplier = 1f;
        damageReducer = 0f;
        boosterShortTerm = false;
        flyingShortTerm = false;
        immortalityShortTerm = false;
        prizeMagnet = false;
    }
}
