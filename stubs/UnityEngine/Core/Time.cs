// Stand-in for UnityEngine.Time, advanced by EngineHost's frame loop (engine stand-in, not the engine's code).
namespace UnityEngine
{
    /// <summary>
    /// Clock values with internal setters, written by EngineHost's Reset and RunFrame; the three
    /// step and scale settings stay publicly settable.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
        public static bool inFixedTimeStep { get; internal set; }
    }
}
