/*
 * Updates the distance readout ten times a second and publishes the same distance to
 * CarInfo.metersTravelled, which other systems read. It finds the car by the "Player" tag on
 * Start. It updates only while the game is running: not paused, not dead, level started and
 * generated terrain non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeterTrip : MonoBehaviour
{

    private static MeterTrip _instance;

    public static MeterTrip instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MeterTrip>();
            }

            return _instance;
        }
    }

    private Text textField;

    private Car carController;
    
    void Start()
    {
        textField = GetComponent<Text>();
        try
        {
            carController = GameObject.FindGameObjectWithTag("Player").GetComponent<Car>();

        }
        catch (System.Exception e)
        {
            Debug.Log("couldn't find player object: " + e.Message);
        }

        InvokeRepeating("UpdateTripMeter", 0.2f, 0.1f);
    }

    private void UpdateTripMeter()
    {
        if (!GameManager.IsPaused && !GameManager.IsDead && GameManager.LevelStarted && EccuGenerator.Length != 0)
        {
            // Distances below zero, before the start offset, are clamped to 0. The text shows
            // whole meters, while CarInfo gets the fractional value.
            float dist = GameManager.CalculateDistance(Constants.LEVEL_START_OFFSET, carController.transform.position.x);
            if (dist < 0f)
            {
                dist = 0;
            }

            textField.text = ((int) dist).ToString();

            CarInfo.metersTravelled = dist;
        }
    }

}
