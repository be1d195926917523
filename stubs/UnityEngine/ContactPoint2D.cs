// Stand-in for Unity's ContactPoint2D: where a contact happened.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        public ContactPoint2D(Vector2 point)
        {
            this.point = point;
            normal = Vector2.up;
        }

        public Vector2 point;
        public Vector2 normal;
    }
}
