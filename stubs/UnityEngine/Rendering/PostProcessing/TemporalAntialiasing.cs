// Stand-in for UnityEngine.Rendering.PostProcessing.TemporalAntialiasing settings (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    [System.Serializable]
    public sealed class TemporalAntialiasing
    {
        public float jitterSpread = 0.75f;
        public float sharpness = 0.25f;
        public float stationaryBlending = 0.95f;
        public float motionBlending = 0.85f;
    }
}
