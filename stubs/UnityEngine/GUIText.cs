// Stand-in for Unity's GUIText: a text on the screen.
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }
}
