// Stand-in for Unity's Application: the data folder the host sets and the log's listeners.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate;
        public static string persistentDataPath = System.IO.Path.GetTempPath();

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
                logMessageReceived(condition, stackTrace, type);
        }
    }
}
