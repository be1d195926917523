// Stand-in for Unity's Collider2D: a shape's data; contacts are the host's to deliver.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;
        public bool isTrigger;

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }
}
