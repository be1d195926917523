// Stand-in for the FMOD Unity integration's FMODAsset: a sound event asset named by its path.
using UnityEngine;

public class FMODAsset : ScriptableObject
{
    public string path;
}
