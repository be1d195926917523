// Stand-in for the FMOD Unity integration's FMOD_StudioSystem: no audio; it keeps the events it made and the one-shots it played.
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

public class FMOD_StudioSystem : MonoBehaviour
{
    private static FMOD_StudioSystem _instance;

    /// <summary>
    /// The scene's studio system, made on first use when the scene has none; it lives through scene loads.
    /// </summary>
    public static FMOD_StudioSystem instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FMOD_StudioSystem>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject("FMOD_StudioSystem");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<FMOD_StudioSystem>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The event instances GetEvent made, in order.
    /// </summary>
    public List<EventInstance> events = new List<EventInstance>();

    /// <summary>
    /// The paths of the one-shots played, in order.
    /// </summary>
    public List<string> oneShots = new List<string>();

    public EventInstance GetEvent(string path)
    {
        EventInstance eventInstance = new EventInstance(path);
        events.Add(eventInstance);
        return eventInstance;
    }

    public void PlayOneShot(FMODAsset asset, Vector3 position)
    {
        PlayOneShot(asset.path, position);
    }

    public void PlayOneShot(string path, Vector3 position)
    {
        oneShots.Add(path);
    }

    void Update()
    {
        foreach (EventInstance eventInstance in events)
        {
            eventInstance.EndFadeOut();
        }
    }
}
