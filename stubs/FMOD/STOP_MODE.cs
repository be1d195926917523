// Stand-in for FMOD Studio's stop modes (FMOD.Studio.STOP_MODE).
namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }
}
