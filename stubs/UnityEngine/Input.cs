// Stand-in for Unity's Input: keys and the mouse as the host sets them.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return Host.KeysUp.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Host.MouseDown;
        }

        public static Vector3 mousePosition
        {
            get { return Host.MousePosition; }
        }

        internal static void EndFrame()
        {
            Host.KeysUp.Clear();
            Host.MouseDown = false;
        }
    }
}
