// Stand-in for UnityEngine.Rendering.PostProcessing.AmbientOcclusion: the effect's parameters kept as set (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class AmbientOcclusion : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
        public FloatParameter thicknessModifier = new FloatParameter { value = 1f };
    }
}
