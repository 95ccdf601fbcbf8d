// Stand-in for UnityEngine.Debug and UnityEngine.Application: messages and opened links go to EngineLoop.Log.
namespace UnityEngine
{
    /// <summary>
    /// DrawRay and DrawLine draw nothing here, unlike Unity, and isPlaying always returns true.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineLoop.Log(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            EngineLoop.Log("[warning] " + message);
        }

        public static void LogError(object message)
        {
            EngineLoop.Log("[error] " + message);
        }

        public static void LogException(System.Exception exception)
        {
            EngineLoop.Log("[exception] " + exception);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static void OpenURL(string url)
        {
            EngineLoop.Log("[url] " + url);
        }
    }
}
