// Stand-in for UnityEngine.AnimationClip: a named clip with a length; no curves are sampled (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }
}
