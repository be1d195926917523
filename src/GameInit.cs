/*
 * Prepares every scene load. On the first load in the process it spawns the persistent GameManager
 * and plays the intro. On later loads it switches the UI straight to the game state. Start then
 * loads level "1" of the selected episode from Resources and spawns the selected vehicle if no
 * Player-tagged object exists. LEVEL_DEBUG skips player-data setup and level loading, so the level
 * placed in the scene is used.
 */
using UnityEngine;

public class GameInit : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene reloads and records whether the first load has already
    /// happened.
    /// </summary>
    private static bool GameStarted;

    public delegate void LOLHandler(Enums.UIState uiState);
    public static event LOLHandler OnMusicChange;

    private static GameInit _instance = null;

    public static GameInit instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameInit>();
            }
            return _instance;
        }
    }

    public GameObject GameManagerGO;

    public bool LEVEL_DEBUG;

    GameObject car;

    void Awake()
    {

        Application.targetFrameRate = 60;
        GameManager.IsDead = false;
        GameManager.IsPaused = false;
        if (GameStarted == false)
        {
            GameStarted = true;
            // Spawned only on the first load. GameManager keeps itself alive across loads with
            // DontDestroyOnLoad.
            Instantiate(GameManagerGO);

            AnimationManager.instance.PlayIntro();
        }
        else
        {
            UIManagerGame.instance.UIStateChange(Enums.UIState.Game);
        }

        if (LEVEL_DEBUG == false)
        {
            if (PlayerProgression.Initialized == false)
                BellariaUtils.InitBOBGame();
            else if (GameObject.FindObjectOfType<EccuGenerator>() != null) {
                Debug.Log("Scenessä oleva kenttä ei ole voimassa, koska nakkivene!");
                Destroy(GameObject.FindObjectOfType<EccuGenerator>());
            }
        }
    }

    void Start()
    {
        Translatable.Init();

        //If not in level debug mode, load the level defined in the GameManager
        if (!LEVEL_DEBUG)
        {
            GameInfo.SetEpisode(GameManager.SelectedEpisodeIndex);

            var level = "1";
            // The resource path is the episode's LevelFolder followed by "/1".
            var newLevel = Instantiate(Resources.Load(GameInfo.SelectedEpisode.LevelFolder + "/" + level)) as GameObject;
            if (GameManager.currentUIState == Enums.UIState.Game)
            {
                EccuGenerator.instance.drawFlatTerrain = false;
                BobSoundManager.instance.TogglePause(false);

                // Invoked without a null check, so a music listener must be subscribed.
                OnMusicChange(Enums.UIState.Game);

            }
        }
        else
        {
            SeedData();
        }
        // The vehicle is spawned only when a vehicle is selected and no Player-tagged object
        // exists yet.
        if (GameInfo.SelectedVehicle != null && GameObject.FindGameObjectWithTag("Player") == null)
        {
            GameInfo.SetVehicle(GameManager.SelectedVehicleIndex);
            car = Instantiate(Resources.Load<GameObject>(GameInfo.SelectedVehicle.Path));
            car.name = GameInfo.SelectedVehicle.PrefabName;

        }
    }

    void SeedData()
    {
        Debug.Log("DEBUG_FEATURE");
        EccuGenerator generator = FindObjectOfType<EccuGenerator>();
    }
}
