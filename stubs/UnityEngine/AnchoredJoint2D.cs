// Stand-in for Unity's AnchoredJoint2D.
namespace UnityEngine
{
    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
    }
}
