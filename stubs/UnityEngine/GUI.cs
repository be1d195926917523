// Stand-in for Unity's immediate-mode GUI: nothing is drawn; the texts go to Host.GUITexts and a button is clicked when the host names it in Host.GUIClick.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Host.GUITexts.Add(text);
            return text == Host.GUIClick;
        }

        public static string TextArea(Rect position, string text)
        {
            Host.GUITexts.Add(text);
            return text;
        }
    }
}
