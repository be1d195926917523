/*
 * Holds game-wide static state: the dead, paused and level-started flags, the UI state, and the
 * selected episode and vehicle indices stored in PlayerPrefs. The component survives scene loads
 * and saves player data when the app loses focus or pauses after being active, and again on quit.
 * Setting currentUIState raises OnPlayFX. Setting an index also updates the selection in GameInfo.
 */
using Bellaria.AnalyticsSystem;
using System;
using System.Linq;
using UnityEngine;

using SmartLocalization;

public class GameManager : MonoBehaviour {
	private const string SELECTED_EPISODE_INDEX = "SELECTED_EPISODE_INDEX";
	private const string SELECTED_VEHICLE_INDEX = "SELECTED_VEHICLE_INDEX";

	/// <summary>
	/// Set to false when the app resumes or regains focus, so the next pause or focus loss saves
	/// once. It starts as true, so the first loss after launch does not save.
	/// </summary>
	private bool IsSaved = true;

	private static GameManager _instance;
	public static GameManager instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType<GameManager>();
			}
			return _instance;
		}
	}
 
    public delegate void LOLHandleri(bool play);
    public static event LOLHandleri OnPlayFX;

    private static bool _isDead;
    public static bool IsDead{
		get{
			return _isDead;
		}
		set{
			_isDead = value;
			if(value){
				// Every death clears the flag that grants extra boosters for a watched ad.
				AdWatchedGiveMoreBoosters = false;

			}
		}
	}

    private static bool _levelStarted; 
	public static bool LevelStarted{
		get{
			return _levelStarted;
		}
		set{
			_levelStarted = value;
		}
	}
	
	public static bool IsPaused;
	
	private static int? _selectedVehicleIndex;
	public static int SelectedVehicleIndex{
		get{
			if(_selectedVehicleIndex == null){
				// Read from PlayerPrefs once and then cached. The value is -1 when nothing has
				// been stored.
				_selectedVehicleIndex = PlayerPrefs.GetInt(SELECTED_VEHICLE_INDEX, -1);
			}
			return (int)_selectedVehicleIndex;
		}
		set{
			PlayerPrefs.SetInt(SELECTED_VEHICLE_INDEX, value);
			_selectedVehicleIndex = value;
			// A value of -1 means a random vehicle from PlayerProgression rather than a fixed
			// index.
			if(value == -1){
				GameInfo.SelectedVehicle = PlayerProgression.GetRandomVehicle();
			} else {
				GameInfo.SetVehicle(value);
			}
		}
	}
	
	private static int? _selectedEpisodeIndex;
	public static int SelectedEpisodeIndex{
		get{
			if(_selectedEpisodeIndex == null){
				_selectedEpisodeIndex = PlayerPrefs.GetInt(SELECTED_EPISODE_INDEX, -1);
			}
			return (int)_selectedEpisodeIndex;
		}
		set{
			PlayerPrefs.SetInt(SELECTED_EPISODE_INDEX, value);
			_selectedEpisodeIndex = value;
			if(value == -1){
				GameInfo.SelectedEpisode = PlayerProgression.GetRandomEpisode();
			} else {
				GameInfo.SetEpisode(value);
			}
		}
	}
	
	private static Enums.UIState _currentUIState;
	public static Enums.UIState currentUIState{
		get{
			return _currentUIState;
		}
		set{
			_currentUIState = value;

			if (_currentUIState == Enums.UIState.Menu) {
				LevelStarted = false;
                // Invoked without a null check, so OnPlayFX needs a listener. Any state other than
                // Menu or Game leaves LevelStarted unchanged and raises nothing.
                OnPlayFX(false);
			} else if (_currentUIState == Enums.UIState.Game) {
				LevelStarted = true;
                OnPlayFX(true);
            }
		}
	}
	
	public static int UIDescendingTimer = 0, UIAscendingTimer = 0;
	
	public static int FailCounter = 0;

    public static bool AdWatchedGiveMoreBoosters { get; set; }

    public static DateTime PacketAvailableDate {
        // Ten minutes after the last packet session.
        get { return PlayerProgression.LastPacketSession.AddMinutes(10); }
    }

    public static float LevelStartingPositionX { get; set; }

	void Awake(){
		DontDestroyOnLoad (transform.gameObject);
	}


    void OnApplicationPause(bool status)
    {
        if (status == false)
        {
            if (IsSaved == false)
            {
                BellariaUtils.SaveBOBPlayerData(null);
                IsSaved = true;
            }
        }
        else
        {
            IsSaved = false;
        }
    }

    void OnApplicationFocus(bool status)
    {
        if (status == false)
        {
            if (IsSaved == false)
            {
                BellariaUtils.SaveBOBPlayerData(null);
                IsSaved = true;
            }
        }
        else
        {
            IsSaved = false;
        }
    }

    void OnApplicationQuit()
	{
        // On quit, a selected episode that is no longer available is replaced by the last
        // available one. For example, with A and B available, C locked and C selected, the index
        // becomes 1.
        if (SelectedEpisodeIndex != -1 && !GameInfo.SelectedEpisode.Available)
        {
            // if player reinstalls the app and then tries to quit, the episode variable is null
            Episode ep = PlayerProgression.Episodes.Where(x => x.Available).LastOrDefault();
            SelectedEpisodeIndex = PlayerProgression.Episodes.IndexOf(ep);
        }
        if (SelectedVehicleIndex != -1 && !GameInfo.SelectedVehicle.Available)
        {
            Vehicle veh = PlayerProgression.Vehicles.Where(x => x.Available).LastOrDefault();
            SelectedVehicleIndex = PlayerProgression.Vehicles.IndexOf(veh);
        }

        BellariaUtils.SaveBOBPlayerData(null);
	}
	
	/// <summary>
	/// CalculateDistance calculates meters from starting postion to current postion
	/// </summary>
	/// <returns>Meters from starting postion</returns>
	public static float CalculateDistance(float startPosition, float currentPosition){
		// Example with a divider of 2: start 0, LevelStartingPositionX 5 and current position 25
		// give (25 - 5) / 2 = 10 meters.
		return (currentPosition - (startPosition + LevelStartingPositionX))/Constants.DISTANCE_DIVIDER;
	}

	// Update is called once per frame
	void Update () {
	}
}
