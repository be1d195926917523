/*
 * Tracks the car's overall health and triggers hit effects and game over. On Start it gathers the
 * vital parts and tires under the car root, and its Break and Fix methods pass a value on to every
 * one of them. UpdateHealth is reached from vital parts and from a once-per-second wheel check. It
 * lowers health only while the UI state is Game, shakes the camera on strong hits, and stops the
 * motors and raises OnCarCrashed once, the first time health drops to zero or below. Update plays
 * the shake by rocking the camera's z rotation.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarHealth : MonoBehaviour
{
    #region custom delegate options

    public delegate void CarBrokenEventHandler();
    public static event CarBrokenEventHandler OnCarCrashed;

    public delegate void CarDamageEventHandler(float force);
    public static event CarDamageEventHandler OnCarDamage;

    #endregion

    /// <summary>
    /// CarPartsBreaker samples this curve at vehicle level divided by 99; higher curve values lower
    /// part damage, down to half.
    /// </summary>
    public AnimationCurve LevelDamageReducingCurve;

    bool alreadyDying;
    bool easternEgg;

    float shake = 0;
    float shakeDecreaseFactor = 2f;
    float shakeLength = 2f;
    float shakeAngle;

    /// <summary>
    /// Damage dealt per check while the car sits without tires; it rises by 1 each second up to 10
    /// and resets to 1 once the car moves.
    /// </summary>
    int allWheelsGoneDamager = 1;
    int health = 100;

    Camera mainCamera;
    MotorBreaker motorBreaker;

    private static CarHealth _instance;
    /// <summary>
    /// Found with FindObjectOfType on first access, so callers can use it before this object's
    /// Start has run.
    /// </summary>
    public static CarHealth instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<CarHealth>();
            return _instance;
        }
    }

    public int Health
    {
        get { return health; }
        set { health = value; }
    }

    List<CarPartsBreaker> vitalCarPartsList = new List<CarPartsBreaker>();
    List<TireBreaker> wheelList = new List<TireBreaker>();

    // Use this for initialization
    public void Start()
    {
        motorBreaker = FindObjectOfType<MotorBreaker>();
        CarPartsBreaker[] parts = transform.root.GetComponentsInChildren<CarPartsBreaker>();
        foreach (var part in parts)
        {
            if (part.VitalPart)
            {
                vitalCarPartsList.Add(part);
            }
        }
        // Reversing changes the order in which parts are damaged and fixed, and the order they
        // appear in the debug text.
        vitalCarPartsList.Reverse();

        TireBreaker[] wheels = transform.root.GetComponentsInChildren<TireBreaker>();
        foreach (TireBreaker wheel in wheels)
        {
            wheelList.Add(wheel);
        }
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        
        // The first check runs after 5 seconds, then once every second.
        InvokeRepeating("CheckWheelsCondition", 5, 1);
    }

    void Update()
    {
        if (shake > 0.1)
        {
            // The phase moves 126 degrees per frame, so the sine changes sign almost every frame
            // and the camera jitters. The rotation builds up until shake falls to 0.1 or below,
            // and then it is reset to zero unless easternEgg is set.
            shakeAngle += Mathf.Deg2Rad * 126;
            shakeAngle = shakeAngle % (2 * Mathf.PI);
            mainCamera.transform.rotation *= Quaternion.Euler(0, 0, Mathf.Sin(shakeAngle) * shakeLength);
            // A single hit's 0.2 falls to the 0.1 threshold after 0.05 seconds at a decrease
            // factor of 2.
            shake -= Time.deltaTime * shakeDecreaseFactor;
        }
        else
        {
            if (!easternEgg)
            {
                mainCamera.transform.rotation = Quaternion.Euler(0, 0, 0);
                shake = 0;
            }
        }
    }

    void CheckWheelsCondition()
    {
        if (!CarInfo.RearTireAlive && !CarInfo.FrontTireAlive)
        {
            // With both tires gone and speed under 2, damage grows 1, 2, 3 and so on per second,
            // so ten stalled seconds cost 55 health.
            if (CarInfo.Speed < 2f)
            {
                UpdateHealth(allWheelsGoneDamager);
                if (allWheelsGoneDamager < 10)
                {
                    allWheelsGoneDamager = allWheelsGoneDamager + 1;
                }
            }
            else
            {
                allWheelsGoneDamager = 1;
            }
        }
    }

    public void FixVitalCarParts(int value)
    {
        foreach (CarPartsBreaker part in vitalCarPartsList)
        {
            part.FixDealer(value);
        }
    }

    public void BreakVitalCarParts(float value)
    {
        foreach (CarPartsBreaker part in vitalCarPartsList)
        {
            part.ExternalDamageDealer(value);
        }
    }

    public void BreakWheels(float value)
    {
        foreach (TireBreaker wheel in wheelList)
        {
            wheel.ExternalDamageDealer(value);
        }
    }

    public void UpdateHealth(int hitForce)
    {
        if (hitForce > 0 && GameManager.currentUIState == Enums.UIState.Game)
        {
            if (OnCarDamage != null)
            {
                OnCarDamage(hitForce);
            }

            if (hitForce > 10)
            {
                shake = shake + 0.2f;
                // This is integer division: a hit of 24 gives a swing of 4 degrees.
                shakeLength = hitForce / 5;
            }

            health = health - hitForce;

            // alreadyDying makes the game-over steps run once, even though later hits keep
            // lowering health.
            if (health <= 0 && !alreadyDying)
            {
                alreadyDying = true;

                AnimationManager.instance.PlayGameOver();

                Car.instance.DisableMotors(false);
                CarInfo.MotorAlive = false;
                GameManager.IsDead = true;
                GameEvents.instance.SlowmoDie();
                if (OnCarCrashed != null)
                {
                    OnCarCrashed();
                }
            }

            //easter egg, is the minus health from the value when you just die in hell
            if (health < -100)
            {
                // Once this is set, Update stops resetting the camera rotation after a shake ends.
                easternEgg = true;
            }

            UIManagerGame.instance.UpdateHealthText(health, hitForce);
            AnimationManager.instance.PlayGetHit(hitForce);
            printtaa();
        }
    }

    /// <summary>
    /// Builds a debug line with each vital part's first letter and health, each tire's health, the
    /// motor health and the last booster. The line is shown only if the debug HUD exists.
    /// </summary>
    void printtaa()
    {
        StringBuilder builder = new StringBuilder();
        foreach (var vital in vitalCarPartsList)
        {
            builder.Append(vital.name.Substring(0,1) + ":" + vital.Health.ToString("F0") + "  ");
        }
        foreach (var wheel in wheelList)
        {
            builder.Append(wheel.name.Substring(0, 1) + "Tire:" + wheel.Health.ToString("F0") + "  ");
        }
        builder.Append("Motor:" + motorBreaker.MotorHealth.ToString("F0") + " ");
        builder.Append(" LstBstr:" + BoosterHandler.lastBooster.ToString() + " ");

        if (HUDDEBUG.instance)
        {
            HUDDEBUG.instance.text = builder.ToString();
        }
    }
}
