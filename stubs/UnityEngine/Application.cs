// Stand-in for UnityEngine.Application, RuntimePlatform, SystemLanguage and Screen: values the host sets through EngineHost.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer,
        IPhonePlayer,
        Android,
        WebGLPlayer,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Application
    {
        static Application() { Reset(); }

        public static string dataPath { get; internal set; }

        public static string persistentDataPath { get; internal set; }

        public static string streamingAssetsPath { get; internal set; }

        public static bool isEditor { get; internal set; }

        /// <summary>
        /// Always true here, even with isEditor set; in the Unity editor it is false outside play
        /// mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static RuntimePlatform platform { get; internal set; }

        public static SystemLanguage systemLanguage { get; internal set; }

        // Sends OnApplicationQuit; the host stops when EngineHost.HasQuit is set.
        public static void Quit() { EngineHost.Quit(); }

        // A player on this machine: the data under the current folder, English.
        internal static void Reset()
        {
            dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Data");
            streamingAssetsPath = dataPath + "/StreamingAssets";
            // A Unity Windows player keeps this under the user's AppData folder, not inside the
            // data folder.
            persistentDataPath = dataPath + "/Persistent";
            isEditor = false;
            platform = RuntimePlatform.WindowsPlayer;
            systemLanguage = SystemLanguage.English;
            Screen.SetResolution(720, 1280, false);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }

        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
