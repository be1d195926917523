/*
 * Session-wide static selection state. It holds the player's nickname, persisted in PlayerPrefs,
 * and the chosen episode and vehicle, which fall back to a random available entry from
 * PlayerProgression when unset. The selection members need PlayerProgression.Init to have run.
 */
using UnityEngine;

public static class GameInfo {

    public static bool Debugging = false;

    private static string _nickname = null;

    /// <summary>
    /// While the cache is empty, the getter reads PlayerPrefs. If that is also empty, it generates
    /// a name and assigns it through the setter, which caches and persists it.
    /// </summary>
    public static string Nickname {
        get {
            string tmp = _nickname;
            if (string.IsNullOrEmpty(_nickname)) {
                tmp = PlayerPrefs.GetString(Constants.NICKNAME);
                if (string.IsNullOrEmpty(tmp)) {
                    tmp = BellariaUtils.GenerateNickName();

                    Nickname = tmp;
                }
            }
            
            return tmp;
        } 
        set {
            _nickname = value;
            PlayerPrefs.SetString(Constants.NICKNAME, value);
        }
    }

    public static string UserId {
        get {
            return PlayerProgression.UserId;
        }
    }


    /// <summary>
    /// An index of -1 picks a random available episode; any other out-of-range index leaves the
    /// current selection unchanged.
    /// </summary>
    public static void SetEpisode(int index) {
        if (index >= 0 && index < PlayerProgression.Episodes.Count) {
            SelectedEpisode = PlayerProgression.Episodes[index];
        } else if (index == -1) {
            SelectedEpisode = PlayerProgression.GetRandomEpisode();
        } 
    }

    public static void SetVehicle(int index) {
        if (index >= 0 && index < PlayerProgression.Vehicles.Count) {
            SelectedVehicle = PlayerProgression.Vehicles[index];
        } else if (index == -1) {
            SelectedVehicle = PlayerProgression.GetRandomVehicle();
        } 
    }

    private static Episode _selectedEpisode = null;
    /// <summary>
    /// The first read with nothing selected picks a random available episode, which throws if no
    /// episode is available.
    /// </summary>
    public static Episode SelectedEpisode {
        get {
            if (_selectedEpisode == null) {
                _selectedEpisode = PlayerProgression.GetRandomEpisode();
            }
            return _selectedEpisode;
        }
        set {
            _selectedEpisode = value;
        }
    }

    private static Vehicle _selectedVehicle                  = null;
    public static Vehicle SelectedVehicle {
        get {
            if (_selectedVehicle == null) {
                _selectedVehicle = PlayerProgression.GetRandomVehicle();
            }
            return _selectedVehicle;
        }
        set {
            _selectedVehicle = value;
        }
    }

    // audio
    private static bool _musicEnabled = true;
    private static bool _sfxEnabled = true;
   
}
