// Stand-in for UnityEngine.Rendering.PostProcessing.Bloom: the effect's parameters kept as set (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class Bloom : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter { value = 0f };
        public FloatParameter threshold = new FloatParameter { value = 1f };
        public FloatParameter softKnee = new FloatParameter { value = 0.5f };
        public FloatParameter clamp = new FloatParameter { value = 65472f };
        public FloatParameter diffusion = new FloatParameter { value = 7f };
        public FloatParameter anamorphicRatio = new FloatParameter { value = 0f };
        public BoolParameter fastMode = new BoolParameter { value = false };
    }
}
