// Stand-in for Unity's Sprite: a blank placeholder image of a size.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Vector2 size = Vector2.one;

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, size); }
        }
    }
}
