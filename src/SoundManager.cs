/*
 * The scene's base audio controller. It keeps the global music and SFX switches, saved in
 * PlayerPrefs as "TRUE" or "FALSE", and holds every BellariaSound that registers with it. Awake
 * reads the saved switches, and Start loads the music event and attaches a click sound to buttons.
 * OnDisable stops and releases every tracked sound and drops the list, which OnEnable recreates.
 * Pausing pauses every tracked sound; resuming fades the music's "Pause" parameter from 1 to 0
 * over one real-time second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Bellaria;
using Bellaria.FMOD;
using System.Collections.Generic;

public abstract class SoundManager : MonoBehaviour
{
    public const string SFX_ENABLED = "SFX_ENABLED";
    public const string MUSIC_ENABLED = "MUSIC_ENABLED";

    bool paused;

    private static SoundManager _instance = null;
    /// <summary>
    /// Found lazily by searching the scene; the MusicEnabled setter uses it, so setting that
    /// property needs a SoundManager in the scene.
    /// </summary>
    private static SoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<SoundManager>();
            }
            return _instance;
        }
    }

    public static bool MusicEnabled { get { return _musicEnabled; }
        // Saves the choice and switches the music at once. The SFXEnabled setter below only saves;
        // the one-shot methods check the flag themselves.
        set {
            _musicEnabled = value;

            if (value)
            {
                PlayerPrefs.SetString(MUSIC_ENABLED, "TRUE");
            }
            else
            {
                PlayerPrefs.SetString(MUSIC_ENABLED, "FALSE");
            }

            instance.ToggleMusic(value);
        }
    }

    public static bool SFXEnabled { get { return _sfxEnabled; }
        set
        {
            _sfxEnabled = value;

            if (value)
            {
                PlayerPrefs.SetString(SFX_ENABLED, "TRUE");
            }
            else
            {
                PlayerPrefs.SetString(SFX_ENABLED, "FALSE");
            }
        }
    }

    private static bool _musicEnabled;
    private static bool _sfxEnabled;
    private static bool initialised = false;

    protected SoundManager() { }

    public FMODAsset MusicAsset;
    public FMODAsset UIClickAsset;

    protected BellariaSound musicSelect;

    protected List<BellariaSound> allSounds = new List<BellariaSound>();

    protected void Awake()
    {
        // Load control states
        if (PlayerPrefs.GetString(MUSIC_ENABLED, "TRUE").Equals("TRUE"))
        {
            _musicEnabled = true;
        }
        else
        {
            _musicEnabled = false;
        }

        if (PlayerPrefs.GetString(SFX_ENABLED, "TRUE").Equals("TRUE"))
        {
            _sfxEnabled = true;
        }
        else
        {
            _sfxEnabled = false;
        }
    }

    protected void Start()
    {
        LoadMusic();
        AddListeners();
    }

    protected void OnDisable()
    {
        foreach (BellariaSound sound in allSounds)
        {
            // Each sound is stopped with fade-out allowed, then released.
            sound.StopAndRelease();
        }
        allSounds.Clear();
        allSounds = null;
    }

    protected void OnEnable()
    {
        if (allSounds == null)
        {
            allSounds = new List<BellariaSound>();
        }
    }

    protected virtual void LoadMusic()
    {
        if (MusicAsset != null)
        {
            // Created already playing, with "transition" as parameter index 0 and "Pause" as index
            // 1. When music is off, the call below stops it with a fade-out.
            musicSelect = new BellariaSound(MusicAsset, true, "transition", "Pause");
            allSounds.Add(musicSelect);

            if (MusicEnabled)
            {
                musicSelect.Start(true);
            }
            else
            {
                musicSelect.Stop();
            }
        }
    }
    protected virtual void AddListeners()
    {
        // Resources.FindObjectsOfTypeAll also returns inactive buttons. A button is skipped if a
        // persistent onClick entry already targets a SoundManager, or if it is named "Braking
        // Button".
        Button[] menuButtons = Resources.FindObjectsOfTypeAll<Button>();
        foreach (var button in menuButtons)
        {
            int count = button.onClick.GetPersistentEventCount();
            bool hasSoundEvent = false;
            for (int i = 0; i < count; i++)
            {
                Object target = button.onClick.GetPersistentTarget(i);
                if (target is SoundManager)
                {
                    Debug.Log("Button " + button.name + " had propably sound event, skipping the default one");
                    hasSoundEvent = true;
                }
            }

            if(!hasSoundEvent && button.name.CompareTo("Braking Button") != 0)
            {
                button.onClick.AddListener(delegate { PlayUIClick(); });
            }
        }
    }

    protected virtual void ToggleMusic(bool value, bool instant = true)
    {
        if(musicSelect == null)
        {
            LoadMusic();
        }

        if (value)
        {
            musicSelect.Start();
        }
        else
        {
            // instant defaults to true, so the stop is immediate unless a caller passes false.
            musicSelect.Stop(!instant);
        }
    }

    public virtual void TogglePause(bool value)
    {
        foreach (BellariaSound sound in allSounds)
        {
            sound.Pause(value);
        }

        // The paused flag lets the resume steps run only on an actual change from paused to
        // unpaused; repeated resume calls skip them.
        if (value && !paused)
        {
            paused = true;
        }
        else if(!value && paused)
        {
            musicSelect.SetParameter(1.0f, "Pause");
            // Stopping by name ends a fade still running from an earlier resume; this works only
            // because the coroutine is started by the same string.
            StopCoroutine("MusicVHS");
            StartCoroutine("MusicVHS");
            paused = false;
        }

        // Runs on every call, whether pausing or resuming.
        BobSoundManager.instance.HackResumeFromPause();
    }

    IEnumerator MusicVHS()
    {
        float duration = 1.0f; // time in seconds should not be the same as anim duration otherwise
                               // its unpredictable which one returns first
        float currentTime = 0.0f;

        float transition = 0.0f;
        while (currentTime < duration)
        {
            // For example, at currentTime 0.25 the value is 0.75. Unscaled time lets the fade run
            // even while Time.timeScale is 0.
            transition = Mathf.Lerp(1.0f, 0.0f, currentTime / duration);
            musicSelect.SetParameter(transition, "Pause");

            currentTime += Time.unscaledDeltaTime;

            yield return null;
        }
        // The loop's last value is still above 0, so this sets the final 0 exactly.
        musicSelect.SetParameter(0.0f, "Pause");

        yield break;
    }
    public void PlayUIClick()
    {
        // UI clicks are silent when SFX is off or no click asset is assigned.
        if (SFXEnabled && UIClickAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(UIClickAsset, Vector3.zero);
    }

    protected void PlayOneShot(FMODAsset asset)
    {
        if (asset != null)
        {
            // The string overload checks SFXEnabled and an empty path.
            PlayOneShot(asset.path);
        }
        else
        {
            Debug.LogError("Asset was null!");
        }
    }

    protected void PlayOneShot(string assetPath)
    {
        if (SFXEnabled && !string.IsNullOrEmpty(assetPath))
        {
            FMOD_StudioSystem.instance.PlayOneShot(assetPath, Vector3.zero);
        }
    }

    public void AddSound(BellariaSound sound)
    {
        allSounds.Add(sound);
    }
}
