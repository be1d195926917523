// Stand-in for Unity's Joint2D: what two bodies are joined by, kept as data (no joint solver).
namespace UnityEngine
{
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }
}
