// Stand-in for Unity's EdgeCollider2D: a line through its points, in the object's local space.
namespace UnityEngine
{
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public int pointCount
        {
            get { return points.Length; }
        }
    }
}
