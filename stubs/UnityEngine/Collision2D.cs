// Stand-in for Unity's Collision2D: a contact the host delivers.
namespace UnityEngine
{
    public class Collision2D
    {
        public Collision2D(GameObject other, Vector2 relativeVelocity, params ContactPoint2D[] contacts)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }

        public GameObject gameObject { get; private set; }
        public Vector2 relativeVelocity { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        /// <summary>
        /// The other object's first Collider2D, not, as in Unity, the one that touched.
        /// </summary>
        public Collider2D collider
        {
            get { return gameObject.GetComponent<Collider2D>(); }
        }

        public Rigidbody2D rigidbody
        {
            get { return gameObject.GetComponent<Rigidbody2D>(); }
        }
    }
}
