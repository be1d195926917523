// Stand-in for Unity's Material: a named placeholder.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }
}
