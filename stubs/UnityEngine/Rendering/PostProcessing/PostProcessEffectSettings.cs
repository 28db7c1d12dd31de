// Stand-in for UnityEngine.Rendering.PostProcessing.PostProcessEffectSettings: an effect's settings with its enabled flag (post-processing stand-in, not the package's code).
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = false };
    }
}
