// Stand-in for UnityEngine.AnimationClip: a named clip with a length; no curves are sampled (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool empty => true;
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve) { }
        public void SampleAnimation(GameObject go, float time) { }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
}
