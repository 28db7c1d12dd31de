// Stand-in for UnityEngine.Rendering.PostProcessing.FastApproximateAntialiasing settings (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    [System.Serializable]
    public sealed class FastApproximateAntialiasing
    {
        public bool fastMode;
        public bool keepAlpha;
    }
}
