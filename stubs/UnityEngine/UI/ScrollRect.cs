// Stand-in for Unity UI's ScrollRect: its content and the directions it scrolls in.
namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
    }
}
