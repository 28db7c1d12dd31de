// Stand-in for UnityEngine.Rendering.PostProcessing.ColorGrading: the effect's parameters kept as set (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter contrast = new FloatParameter { value = 0f };
        public FloatParameter postExposure = new FloatParameter { value = 0f };
        public FloatParameter saturation = new FloatParameter { value = 0f };
        public FloatParameter temperature = new FloatParameter { value = 0f };
    }
}
