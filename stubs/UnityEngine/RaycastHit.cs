// Stand-in for Unity's RaycastHit (the debug dropper keeps one; nothing casts it).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
    }
}
