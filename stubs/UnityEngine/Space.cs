// Stand-in for Unity's Space: the frame a translation is given in.
namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }
}
