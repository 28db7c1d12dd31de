// Stand-in for UnityEngine.Application: paths under the project's Assets folder, the log event and quitting (engine stand-in, not the engine's code).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string dataPathValue = "";

        public static string dataPath { get => dataPathValue; internal set => dataPathValue = value; }
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>
        /// Always true here, unlike Unity, where it is false in edit mode.
        /// </summary>
        public static bool isPlaying => true;
        public static string version { get; set; } = "1.0";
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

        public static bool CanStreamedLevelBeLoaded(string levelName) => !string.IsNullOrEmpty(levelName);
    }
}
