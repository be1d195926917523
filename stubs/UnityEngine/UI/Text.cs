// Stand-in for Unity UI's Text: a label's text.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = string.Empty;
    }
}
