// Engine stand-in: UnityEngine.Application, Screen and their enums.
namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum SystemLanguage { English = 10, Russian = 30 }

    /// <summary>
    /// This stub returns fixed values and OpenURL only logs; Unity reads the device and opens the
    /// link.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static void OpenURL(string url) { Engine.Log.WriteLine("OpenURL: " + url); }
        public static void Quit() { Engine.Log.WriteLine("Quit"); Engine.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}
