// Stand-in for Unity's PolygonCollider2D.
namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }
}
