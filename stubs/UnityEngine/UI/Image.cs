// Stand-in for Unity UI's Image: a sprite on the UI.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
