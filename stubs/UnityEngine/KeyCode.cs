// Stand-in for Unity's KeyCode: the keys the game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Alpha1,
        Alpha2,
        Alpha5,
        G
    }
}
