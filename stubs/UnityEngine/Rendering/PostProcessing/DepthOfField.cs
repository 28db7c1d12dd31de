// Stand-in for UnityEngine.Rendering.PostProcessing.DepthOfField: the effect's parameters kept as set (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class DepthOfField : PostProcessEffectSettings
    {
    }
}
