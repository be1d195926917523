// Stand-in for Unity's ScreenOrientation.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown,
        Portrait,
        LandscapeLeft,
        AutoRotation
    }
}
