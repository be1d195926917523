// Stand-in for Unity's Ray (the debug dropper keeps one; nothing casts it).
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
    }
}
