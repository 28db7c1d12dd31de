// Stand-in for UnityEngine.Rendering.PostProcessing.ScreenSpaceReflections: the effect's parameters kept as set (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class ScreenSpaceReflections : PostProcessEffectSettings
    {
        public FloatParameter maximumMarchDistance = new FloatParameter { value = 100f };
        public FloatParameter distanceFade = new FloatParameter { value = 0.5f };
        public FloatParameter vignette = new FloatParameter { value = 0.5f };
    }
}
