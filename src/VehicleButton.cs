/*
 * Shows one vehicle's lock state and progress on a select button, bound to the progression record
 * matching VehicleCode. Awake resolves the record, OnEnable refreshes the button and subscribes to
 * stats updates, and OnDisable unsubscribes. The bar therefore redraws whenever the vehicle's
 * stats change while the button is active.
 */
using System.Linq;
using UnityEngine;

public class VehicleButton : SelectButton 
{
    public Enums.Vehicle VehicleCode;
	private Vehicle vehicleData;
    /// <summary>
    /// Locked when the vehicle is unavailable or when no record is bound.
    /// </summary>
    public override bool IsLocked
    {
        get
        {
            if (vehicleData != null)
            {
                return !vehicleData.Available;
            }
            return true;
        }
    }

    void Awake()
    {
        base.Awake();

		Vehicle v = PlayerProgression.Vehicles.Where (x => x.GetID () == VehicleCode).FirstOrDefault ();

        if (v != null)
        {
            vehicleData = v;
        }
        else
        {
            // Falls back to the first vehicle when no record matches the code.
            vehicleData = PlayerProgression.Vehicles[0]; 

        }
    }

    void OnEnable()
    {
        Refresh();
        vehicleData.OnStatsUpdated += OnStatsUpdatedEventHandler;
    }

    void OnDisable()
    {
        vehicleData.OnStatsUpdated -= OnStatsUpdatedEventHandler;
    }

    private void OnStatsUpdatedEventHandler(Vehicle newVehicle)
    {
        Refresh();
    }

    private void Refresh()
    {
        SetLocked(IsLocked);
        if (vehicleData != null)
        {
            UpdateStatus(vehicleData.UILevel, vehicleData.PacketCount, vehicleData.PacketsNeeded);
        }
    }

    /// <summary>
    /// An unlocked button shows its level out of 99 on a 58-unit bar, so level 33 gives 33/99*58 ≈
    /// 19.3. A locked button shows packet progress, so 3 of 6 gives 29.
    /// </summary>
    public void UpdateStatus(int currentLevel, int currentProgress, int totalProgress)
    {
		if (!IsLocked) 
		{
			levelCountText.text = currentLevel.ToString ();
			// Level 99 or more fills the bar, shows the completed text and records the level-99
			// statistic.
			if (currentLevel >= Constants.VEHICLE_MAX_LEVEL) {
				PlayerProgression.Statsit.Level99Reached = true;
				progressBar.sizeDelta = new Vector2 (PROGRESS_BAR_SIZE, progressBar.rect.height);
				progressbarText.text = COMPLETED_STRING;
			} else {
				progressBar.sizeDelta = new Vector2 ((float)currentLevel / Constants.VEHICLE_MAX_LEVEL * PROGRESS_BAR_SIZE, progressBar.rect.height);
                progressbarText.text = currentLevel + "/" + Constants.VEHICLE_MAX_LEVEL;
			}
		} 
		else 
		{
				progressBar.sizeDelta = new Vector2 ((float)currentProgress / (float)totalProgress * PROGRESS_BAR_SIZE, progressBar.rect.height);
				progressbarText.text = currentProgress + "/" + totalProgress;
		}
	}
	
}
