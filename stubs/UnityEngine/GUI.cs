// Stand-in for Unity's immediate-mode GUI: nothing is drawn and nothing is clicked here.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static string TextArea(Rect position, string text)
        {
            return text;
        }
    }
}
