// Stand-in for UnityEngine.ReflectionProbe: keeps its settings; rendering a probe does nothing (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class ReflectionProbe : Behaviour
    {
        private int renderId;

        [field: SerializeField] public float intensity { get; set; } = 1f;

        public int RenderProbe() => RenderProbe(null);
        public int RenderProbe(RenderTexture targetTexture) => ++renderId;
    }
}
