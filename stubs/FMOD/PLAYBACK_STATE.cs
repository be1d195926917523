// Stand-in for FMOD Studio's playback states (FMOD.Studio.PLAYBACK_STATE), the ones the game reads.
namespace FMOD.Studio
{
    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED,
        STOPPING
    }
}
