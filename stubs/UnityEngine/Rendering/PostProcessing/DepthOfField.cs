// Stand-in for UnityEngine.Rendering.PostProcessing.DepthOfField: the effect's parameters kept as set (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class DepthOfField : PostProcessEffectSettings
    {
        public FloatParameter focusDistance = new FloatParameter { value = 10f };
        public FloatParameter aperture = new FloatParameter { value = 5.6f };
        public FloatParameter focalLength = new FloatParameter { value = 50f };
    }
}
