// Stand-in for UnityEngine.Application: paths under the project's Assets folder, the log event and quitting (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { English = 10, Spanish = 34, Portuguese = 28, French = 14, German = 15, Unknown = 42 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string dataPathValue = "";

        public static string dataPath { get => dataPathValue; internal set => dataPathValue = value; }
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string persistentDataPath => dataPath + "/../Temp/persistent";
        public static string temporaryCachePath => dataPath + "/../Temp/cache";
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused => true;
        public static bool isBatchMode => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string productName { get; set; } = "Simulator";
        public static string companyName { get; set; } = "";
        public static string version { get; set; } = "1.0";
        public static string unityVersion => "2019.4.0f1";
        public static SystemLanguage systemLanguage => SystemLanguage.Spanish;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool IsQuitting { get; private set; }

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            IsQuitting = true;
            quitting?.Invoke();
        }

        public static void OpenURL(string url) { }
        public static bool CanStreamedLevelBeLoaded(string levelName) => !string.IsNullOrEmpty(levelName);
    }
}
