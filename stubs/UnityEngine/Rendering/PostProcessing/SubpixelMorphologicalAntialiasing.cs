// Stand-in for UnityEngine.Rendering.PostProcessing.SubpixelMorphologicalAntialiasing settings (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    [System.Serializable]
    public sealed class SubpixelMorphologicalAntialiasing
    {
        public enum Quality { Low, Medium, High }
        public Quality quality = Quality.High;
    }
}
