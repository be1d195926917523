// Stand-in for Unity's UIVertex: a UI mesh's vertex with its position and colour.
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}
