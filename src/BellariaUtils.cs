/*
 * Static helpers for startup, save persistence, text formatting and small lookups. InitBOBGame
 * runs the startup path: it may wipe PlayerPrefs, reads the save through LoadBOBPlayerData, writes
 * the wipe flag, and hands the result to PlayerProgression.Init. SaveBOBPlayerData copies the
 * static PlayerProgression lists and fields into a SerializablePlayerData, turns it into JSON,
 * runs it through AES.Encrypt and stores it under SAVE_DATA. Loading runs AES.Decrypt and then
 * JsonUtility.FromJson with the same key string. The remaining methods are independent formatting,
 * factory and device helpers.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Xml.Xsl;
using Bellaria.Security;
using System.Text.RegularExpressions;

public class BellariaUtils : ScriptableObject {

    // KEYS
    private const string SAVE_DATA = "SAVE_DATA";

    /// <summary>
    /// Must run before anything reads PlayerProgression, since this is what calls its Init.
    /// </summary>
    public static void InitBOBGame() {
        var delKey = "cxzcasxz"; 

        // When no flag is stored, the default is a fresh GUID, which never equals delKey. So a
        // first run, or a flag holding any other value, wipes every PlayerPrefs entry, including
        // the language and nickname keys.
        string deleteAll = PlayerPrefs.GetString("DELETE_FLAG", Guid.NewGuid().ToString());

        if (deleteAll != delKey) {
            Debug.Log ("tyhjensin sun datat :---D");
            PlayerPrefs.DeleteAll();
        }

        // Loading comes after the possible wipe, so a wiped install loads nothing and Init gets
        // null. The flag is written afterwards so that the next launch skips the wipe.
        SerializablePlayerData savedData = LoadBOBPlayerData();
        PlayerPrefs.SetString("DELETE_FLAG", delKey);
        PlayerProgression.Init(savedData);
    }

    /// <summary>
    /// With no argument, a fresh object with empty lists is built. A caller-supplied object is
    /// appended to, so its three lists must already exist, and any entries already in them stay in
    /// the save.
    /// </summary>
    public static void SaveBOBPlayerData(SerializablePlayerData data = null) {
        Debug.Log("SaveBOBPlayerData");
        if (data == null) {
            data = new SerializablePlayerData();
            data.Episodes = new List<SerializableEpisode>();
            data.Vehicles = new List<SerializableVehicle>();
            data.CharacterParts = new List<SerializableCharacterPart>();
        }

        foreach(Episode ep in PlayerProgression.Episodes) {
            data.Episodes.Add(new SerializableEpisode {
                EpisodeId = ep.Code,
                BestScore = ep.BestScore,
                TotalScore = ep.TotalScore,
                PacketCount = ep.PacketCount,
                Bought = ep.Bought
            });
        }

        foreach(Vehicle vehicle in PlayerProgression.Vehicles) {
            data.Vehicles.Add(new SerializableVehicle {
                VehicleId = vehicle.GetID(),
                Level = vehicle.Level,
                PacketCount = vehicle.PacketCount,
                Bought = vehicle.Bought,
            });
        }

        // Only owned parts are written. On load, parts missing from the save keep the defaults
        // from CreateBaseCharacterParts.
        foreach (CharacterPart part in PlayerProgression.CharacterParts) {
            if (part.Owned) {
                data.CharacterParts.Add(new SerializableCharacterPart {
                    CharacterPartType = part.CharacterPartType,
                    Index = part.Index,
                    Owned = part.Owned
                });
            }
        }

        data.UserId = PlayerProgression.UserId;
        data.PacketCount = PlayerProgression.PacketCount;
        data.LongJumpRecord = PlayerProgression.LongJumpRecord;
        data.Statsit = PlayerProgression.Statsit;
        // The DateTime is stored as its Ticks count, and PlayerProgression.Init rebuilds it with
        // new DateTime(ticks), so DateTime.MinValue round-trips as 0.
        data.LastPacketSession = PlayerProgression.LastPacketSession.Ticks;

        string json = JsonUtility.ToJson(data);

        try {
            string encrypted = AES.Encrypt(json, "SAVE_PASSWORD_PLACEHOLDER"); // secret code
            json = encrypted;
        } catch (Exception e) {
            Debug.LogError("couldn't save player data: " + e.Message);
            ErrorManager.SetErrorMessage("couldn't save player data: " + e.Message, "No info");
        }

        PlayerPrefs.SetString(SAVE_DATA, json);
    }


    /// <summary>
    /// Returns null when nothing is stored, when decryption throws or when JSON parsing throws;
    /// PlayerProgression.Init treats null as a new player.
    /// </summary>
    private static SerializablePlayerData LoadBOBPlayerData() {
        string data = PlayerPrefs.GetString(SAVE_DATA, string.Empty); 

        SerializablePlayerData savedData = null;

        if (!string.IsNullOrEmpty(data)) {

            // Load JSON if found

            try {
                string decrypted = AES.Decrypt(data, "SAVE_PASSWORD_PLACEHOLDER");
                data = decrypted;             
            } catch (Exception e) {
                // A save that cannot be decrypted is discarded together with every other
                // PlayerPrefs entry. data is set to null so the parse step below also ends with
                // null.
                Debug.LogError("couldn't decrypt save data: " + e.Message);
                ErrorManager.SetErrorMessage(e.Message, "No info");
                PlayerPrefs.DeleteAll();
                data = null;
            }
             
            // load json data

            try {
                savedData = JsonUtility.FromJson<SerializablePlayerData>(data);
            } catch (Exception) {
                savedData = null;
            }       
        }

        return savedData;
    }

    /// <summary>
    /// Parses the first run of digits anywhere in value, so "Level12b34" gives 12. Returns -1 when
    /// there are no digits (Match.Value is empty) or when the digits exceed int range.
    /// </summary>
    public static int ParseNumber(string value) {
        int answer = 0;

        string valueToStr = Regex.Match(value, @"\d+").Value;
        if (int.TryParse(valueToStr, out answer)) {
            return answer;
        } 

        return -1;
    }
    // Language  

    public static string GetLanguageString() {
        string language = string.Empty;
        
        language = PlayerPrefs.GetString(Constants.CURRENT_LANGUAGE, string.Empty);
                
        return language;
    }

    public static void SetLanguage(string value) {
        PlayerPrefs.SetString(Constants.CURRENT_LANGUAGE, value);
    }

    /// <summary>
    /// The parts come from TimeSpan, so Basic and WatchClock show only the 0–59 minute part and
    /// drop hours. For 75.5 seconds, WatchClock gives "1:15.50" (500 ms / 10) and Basic gives
    /// "1:15"; for 3725 seconds, Casual gives "1:02:05". An unknown format returns an empty string.
    /// </summary>
    public static string GetClockFormat(float value, Enums.ClockFormat clockFormat = Enums.ClockFormat.Basic ) {
        
        string text = string.Empty;

        TimeSpan t = TimeSpan.FromSeconds(value);

        if (clockFormat == Enums.ClockFormat.WatchClock) {

            text = string.Format("{0:D1}:{1:D2}.{2:D2}",t.Minutes, t.Seconds, t.Milliseconds/ 10 );

        } else if (clockFormat == Enums.ClockFormat.Basic) {

            text = string.Format("{0:D1}:{1:D2}", t.Minutes, t.Seconds);

        } else if (clockFormat == Enums.ClockFormat.Casual) {

            text = string.Format("{0:D1}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);


        }

        return text;
    }

    public static string GetStarText(int currentStars, int requiredStars) {
        string starText = string.Empty;

        StringBuilder sb = new StringBuilder();
        sb.Append(currentStars);
        sb.Append("/");
        sb.Append(requiredStars);

        starText = sb.ToString();

        return starText;
    }




    // Game logic

    public static Enums.Episode GetCurrentEpisode(List<Episode> episodes) {
        
        // Returns the Code of the last episode in the list, or CityOne when the list is empty.
        Enums.Episode answer = Enums.Episode.CityOne;

        foreach (Episode ep in episodes) {
            Debug.Log("TÄHÄN KOODI JONKA PERUSTEELLA TIEDETÄÄN MITKÄ EPISODIT LÄPÄISTY");
            answer = ep.Code;
        }

        Debug.Log("GetCurrentEpisode " + answer);
        return answer;

    }

    /// <summary>
    /// Builds six prices, each the previous one times the next multiplier, so multiplier needs at
    /// least five elements; extra elements are ignored. A base of 100 with multipliers {2,2,2,2,2}
    /// gives 100, 200, 400, 800, 1600, 3200.
    /// </summary>
    public static float[] CreatePriceList(float basePrice, float[] multiplier) {
        List<float> result = new List<float>();

        result.Add(basePrice);

        result.Add(result[0] * multiplier[0]);
        result.Add(result[1] * multiplier[1]);
        result.Add(result[2] * multiplier[2]);
        result.Add(result[3] * multiplier[3]);
        result.Add(result[4] * multiplier[4]);

        return result.ToArray();
    }

    /// <summary>
    /// Only an OS string containing "Android OS 2." yields Two; every other string, including
    /// non-Android ones, yields Four.
    /// </summary>
    public static Enums.AndroidFamily ParseAndroidVersion() {
        Enums.AndroidFamily v = Enums.AndroidFamily.Four;
        
        if (SystemInfo.operatingSystem.Contains("Android OS 2.")) {
            v = Enums.AndroidFamily.Two;
        } else if (SystemInfo.operatingSystem.Contains("Android OS 4.")) {
            v = Enums.AndroidFamily.Four;
        }
        
        return v;
    }

    /// <summary>
    /// Viewport coordinates run 0..1 across the camera's view, and a point exactly on an edge
    /// counts as visible.
    /// </summary>
    public static bool IsVisibleOnCamera(Camera camera, Vector3 position) {
        bool isVisible = false; 

        Vector3 screenPoint = camera.WorldToViewportPoint(position);

        if (screenPoint.x >= 0 && screenPoint.x <= 1 && screenPoint.y >= 0 && screenPoint.y <= 1) {
            return true;
        }

        return isVisible;
    }

    /// <summary>
    /// Exact, case-sensitive match against Constants.AvailableLanguages, so "EN" or "en-US" returns
    /// false.
    /// </summary>
    public static bool IsLanguageSupported(string languageCode) {
        bool found = false;

        foreach (string l in Constants.AvailableLanguages) {
            if (l == languageCode) {
                found = true;
                break;
            }
        }

        return found;
    }

    public static void SetScreenSettings() {
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    public static void SetFrameCap() {
        Application.targetFrameRate = 60;
    }

    /// <summary>
    /// Any value outside the four cases falls back to InterceptorOneCar.
    /// </summary>
    public static Vehicle CreateVehicle(Enums.Vehicle code) {
        switch (code) {
        case Enums.Vehicle.First: 
            return new InterceptorOneCar();

        case Enums.Vehicle.Second :
            return new MonsterTruckOneCar();

        case Enums.Vehicle.Third:
            return new SportscarOneCar();

        case Enums.Vehicle.Fourth:
            return new RallycarOneCar();

        default:
            return new InterceptorOneCar();
        }
    }

    /// <summary>
    /// CandyOne, BeachOne and any other unmatched value fall back to a new CityOne.
    /// </summary>
    public static Episode CreateEpisode(Enums.Episode code) {
        switch (code) {
            case Enums.Episode.CityOne:
                return new CityOne();

            case Enums.Episode.CanyonOne:
                return new CanyonOne();

            case Enums.Episode.WinterOne:
                return new WinterOne();

            default:
                return new CityOne();
            }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound. The suffix therefore runs from 1000
    /// to 9998, and the name index covers every entry of GenericNames, giving for example
    /// "Hugo4821".
    /// </summary>
    public static string GenerateNickName() {
        string nickname = string.Empty;

        string genericName = Constants.GenericNames[UnityEngine.Random.Range(0, Constants.GenericNames.Length)];

        nickname = genericName + UnityEngine.Random.Range(1000, 9999).ToString();

        return nickname;
    }
}
