// Stand-in for UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings: an effect's settings with its enabled flag (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
        public BoolParameter enabled = new BoolParameter { value = false };
        public virtual bool IsEnabledAndSupported(PostProcessRenderContext context) => enabled.value;
    }

    public sealed class PostProcessRenderContext { }
}
