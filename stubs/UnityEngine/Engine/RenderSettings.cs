// Stand-in for UnityEngine.RenderSettings: fog, ambient and sky settings kept as set (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static float fogDensity { get; set; } = 0.01f;
        public static float ambientIntensity { get; set; } = 1f;
        public static float reflectionIntensity { get; set; } = 1f;
    }
}
