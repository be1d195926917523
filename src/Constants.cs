/*
 * Fixed values shared across the game: PlayerPrefs key strings, scene names, UI colors, asset and
 * sound paths, localization keys, physics and progression tuning numbers, and display text.
 * Nothing here is computed. The only members that are not compile-time constants are the Color
 * fields, the language list and the nickname list, which are static fields set up when the class
 * is first used.
 */
using UnityEngine;


public class Constants
{
    public const string SERIALIZATION_VERSION = "1.0.0";
    public const string SERIALIZATION_STRING = "SERIALIZATION";
    public const string ENCRYPTED = "ENCRYPTED";

    public const string SALAISUUS_1_0_0 = "SECRET_PLACEHOLDER";
    /// <summary>
    /// PlayerPrefs key for the nickname read and written by GameInfo.Nickname. Renaming it orphans
    /// a stored nickname, and the getter would then generate a new one.
    /// </summary>
    public const string NICKNAME = "NICKNAME";

    // Scenes
    public const string SPLASH_SCENE = "SplashScene";
    public const string MENU_SCENE = "MenuScene";
    public const string GAME_SCENE = "GameScene";

    /// <summary>
    /// Color is a struct, so these cannot be const and are static fields instead. Channels are in
    /// the 0..1 range, so TEXT_RED is about (230, 66, 23) on a 0..255 scale.
    /// </summary>
    public static Color FADE_COLOR = new Color(0.5f, 0.5f, 0.5f, 1.0f);
    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, so these are opaque pure red and pure
    /// green.
    /// </summary>
    public static Color DENIED_COLOR = new Color(1f, 0, 0);
    public static Color GRANTED_COLOR = new Color(0, 1f, 0); 
    public static Color TEXT_RED = new Color(0.9f, 0.26f, 0.09f, 1.0f);
    public static Color TEXT_WHITE = new Color(1f, 1f, 1f);
    

    // Misc
    public const string BELLARIA_DATE = "yyyyMMdd";
    public const string CREDITS = "CREDITS";
    public const string PREMIUM_CREDITS = "PREMIUM_CREDITS";
    public const string TRUE = "TRUE";
    public const string FALSE = "FALSE";
    public const string SFX_ENABLED = "SFX_ENABLED";
    public const string MUSIC_ENABLED = "MUSIC_ENABLED";
    public const string VEHICLES = "VEHICLES";
    public const string PROGRESS_EPISODE = "PROGRESS_EPISODE";
    public const string PROGRESS_CHECKPOINT = "PROGRESS_CHECKPOINT";
    public const string PROGRESS_EPISODE_CHECKPOINT = "PROGRESS_EPISODE_CHECKPOINT";
    public const string HD_PREFIX = "-HD";
    public const string SD_PREFIX = "-SD";
    public const string IOS_PLATFORM_PREFIX = "IOS";
    public const string ANDROID_PLATFORM_PREFIX = "ANDROID";


    /// <summary>
    /// PlayerPrefs key read and written by BellariaUtils.GetLanguageString and SetLanguage. An
    /// unset key reads back as an empty string.
    /// </summary>
    public const string CURRENT_LANGUAGE = "CURRENT_LANGUAGE";

    /// <summary>
    /// Two-letter codes checked by BellariaUtils.IsLanguageSupported with exact string equality.
    /// Adding a code here is what makes it pass that check.
    /// </summary>
    public static string[] AvailableLanguages = new string [] { "en", "fi", "es", "ru", "de" };

    // Physics related
    public const float NORMAL_GRAVITY = -9.81f;
    public const float DAMAGE_CONSTANT = 0.95f;
    public const float MOTOR_DAMAGE_CONSTANT = 1.0f;
    public const float DISTANCE_DIVIDER = 10.0f;
    public const float ENDLESS_SPAWNING_OFFSET = 20.0f;

    // Car config
    public const int VEHICLE_TOP_UPGRADE = 7;
    public const int VEHICLE_MIN_UPGRADE = 1;

    // Episode 1 
    public const float CITYONE_TARGET_DISTANCE = 500f;

    // Episode 2
    public const float CANYONONE_TARGET_DISTANCE = 600f;
    
    // Episode 3
    public const float WINTERONE_TARGET_DISTANCE = 700f;

    // Episode 4
    public const float BEACHONE_TARGET_DISTANCE = 800f;

    // Episode 5
    public const float CANDYONE_TARGET_DISTANCE = 900f;

    public const int SPIN_BONUS = 10;

    public const int VEHICLE_MAX_LEVEL = 99;
    public const int EPISODE_MAX_LEVEL = 99;

    // Level related
    public const float LEVEL_START_OFFSET = 45.0f;

    public const int FUEL_REFILL_TIME = 5;

    public const int VIDEO_AD_INTERVAL = 6;
    public const int ADS_UNTIL_FORCED = 3;

    // Sounds
    public const string GRAVEL_EFFECT = "Sounds/FX/suti_gravel";
    public const string ASPHALT_EFFECT = "Sounds/FX/tyres_screeching";

    public const string GRAVEL_BRAKE_EFFECT = "Sounds/FX/jarrutus_gravel";
    public const string ASPHALT_BRAKE_EFFECT = "Sounds/FX/jarrutus_asfaltti";

    // LOCALIZATION KEYS
    public const string VEHICLE_FIRST_LANGUAGE_KEY = "Vehicle.First";
    /// <summary>
    /// Name and description keys follow the patterns Vehicle.&lt;Ordinal&gt; and
    /// Vehicle.&lt;Ordinal&gt;Description and run to Eleventh, while Enums.Vehicle has four
    /// members.
    /// </summary>
    public const string VEHICLE_SECOND_LANGUAGE_KEY = "Vehicle.Second";
    public const string VEHICLE_THIRD_LANGUAGE_KEY = "Vehicle.Third";
    public const string VEHICLE_FOURTH_LANGUAGE_KEY = "Vehicle.Fourth";
    public const string VEHICLE_FIFTH_LANGUAGE_KEY = "Vehicle.Fifth";
    public const string VEHICLE_SIXTH_LANGUAGE_KEY = "Vehicle.Sixth";
    public const string VEHICLE_SEVENTH_LANGUAGE_KEY = "Vehicle.Seventh";
    public const string VEHICLE_EIGHTH_LANGUAGE_KEY = "Vehicle.Eighth";
    public const string VEHICLE_NINTH_LANGUAGE_KEY = "Vehicle.Ninth";
    public const string VEHICLE_TENTH_LANGUAGE_KEY = "Vehicle.Tenth";
    public const string VEHICLE_ELEVENTH_LANGUAGE_KEY = "Vehicle.Eleventh";

    public const string VEHICLE_FIRST_DESCRIPTION_KEY = "Vehicle.FirstDescription";
    public const string VEHICLE_SECOND_DESCRIPTION_KEY = "Vehicle.SecondDescription";
    public const string VEHICLE_THIRD_DESCRIPTION_KEY = "Vehicle.ThirdDescription";
    public const string VEHICLE_FOURTH_DESCRIPTION_KEY = "Vehicle.FourthDescription";
    public const string VEHICLE_FIFTH_DESCRIPTION_KEY = "Vehicle.FifthDescription";
    public const string VEHICLE_SIXTH_DESCRIPTION_KEY = "Vehicle.SixthDescription";
    public const string VEHICLE_SEVENTH_DESCRIPTION_KEY = "Vehicle.SeventhDescription";
    public const string VEHICLE_EIGHTH_DESCRIPTION_KEY = "Vehicle.EighthDescription";
    public const string VEHICLE_NINTH_DESCRIPTION_KEY = "Vehicle.NinthDescription";
    public const string VEHICLE_TENTH_DESCRIPTION_KEY = "Vehicle.TenthDescription";
    public const string VEHICLE_ELEVENTH_DESCRIPTION_KEY = "Vehicle.EleventhDescription";

    /// <summary>
    /// One key for each of the four Enums.CarUpgrade members.
    /// </summary>
    public const string UPGRADE_TOPSPEED_LANGUAGE_KEY = "Upgrade.TopSpeed";
    public const string UPGRADE_SPIN_LANGUAGE_KEY = "Upgrade.Spin";
    public const string UPGRADE_TIRES_LANGUAGE_KEY = "Upgrade.Tires";
    public const string UPGRADE_SUSPENSION_LANGUAGE_KEY = "Upgrade.Suspension";

    // Destructable sounds
    public const string PROLOGUE_DESTRUCTABLE = "Sounds/FX/FX_haystack";
    /// <summary>
    /// All four destructable sounds point at the same clip path.
    /// </summary>
    public const string HILLBILLY_DESTRUCTABLE = "Sounds/FX/FX_haystack";
    public const string GHETTO_DESTRUCTABLE = "Sounds/FX/FX_haystack";
    public const string SCIFI_DESTRUCTABLE = "Sounds/FX/FX_haystack";

    public const string GAME_TITLE = "Brake Or Break";
    public const string CITYONE_FOLDER = "Episodes/Cityone";
    public const string CANYONONE_FOLDER = "Episodes/CanyonOne";
    public const string WINTERONE_FOLDER = "Episodes/WinterOne"; 



    // CarPaths
    public const string INTERCEPTORONE_VEHICLE_PATH = "Vehicles/InterceptorOne";
    public const string MONSTERTRUCKONE_VEHICLE_PATH = "Vehicles/MonstertruckOne";
    public const string SPORTSCARONE_VEHICLE_PATH = "Vehicles/SportsCarOne";
    public const string RALLYCARONE_VEHICLE_PATH = "Vehicles/RallyCarOne";

    /// <summary>
    /// These file names begin with a slash, so they can be appended directly to a directory path
    /// string without adding a separator.
    /// </summary>
    public const string PLAYER_DATA_FILE = "/playerdata.dat";
    public const string PLAYER_TEST_DATA_FILE = "/playertestdata.dat";
    public const string GAME_DATA_FILE = "/gamedata.dat";

    /// <summary>
    /// Begins and ends with a slash, so when concatenated it sits between a base directory and a
    /// file name.
    /// </summary>
    public const string GHOST_CAR_PATH = "/GhostCars/";
    
    // In game level names
    public const string MONSTER_CAR = "MonsterTruckOneCar";
    public const string INTERCEPTOR_CAR = "InterceptorOne";
    public const string SPORTS_CAR = "SportscarOne";
    public const string RALLY_CAR = "RallyCarOne";
    
    public const int NUMBER_OF_ENDLESS_LEVELS = 2;

    /// <summary>
    /// Source list for BellariaUtils.GenerateNickName, and it must stay non-empty. With an empty
    /// array, Random.Range(0, 0) returns 0 and the lookup throws IndexOutOfRangeException.
    /// </summary>
    public static readonly string[] GenericNames = {"Jimbo", "Alfred", "Hugo", "Jack", "Bob"};

    public const int PACKETS_AVAILABLE = 5;

    public const string PURCHASE_DESC_ERROR = "Hi, i am error";
    /// <summary>
    /// Purchase texts use Unity rich-text size tags and a newline to put a small caption above a
    /// larger line.
    /// </summary>
    public const string PURCHASE_DESC_RESETTIMER = "<size=6>thank you for your support</size>\nRewards delivered!";
    public const string PURCHASE_DESC_BUYCHEST = "<size=6>You bought</size>\n+5 packs & reset the sack timer";

    public const string PURCHASE_DESC_SUPPORT_DEVS = "<size=6>thank you for your support</size>\nBellaria loves you!";

}
