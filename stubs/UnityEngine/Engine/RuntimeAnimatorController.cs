// Stand-in for UnityEngine.RuntimeAnimatorController (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
