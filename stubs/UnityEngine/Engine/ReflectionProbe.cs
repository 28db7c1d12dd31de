// Stand-in for UnityEngine.ReflectionProbe: keeps its settings; rendering a probe does nothing (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class ReflectionProbe : Behaviour
    {
        private int renderId;

        [field: SerializeField] public Rendering.ReflectionProbeMode mode { get; set; } = Rendering.ReflectionProbeMode.Baked;
        [field: SerializeField] public Rendering.ReflectionProbeRefreshMode refreshMode { get; set; } = Rendering.ReflectionProbeRefreshMode.OnAwake;
        [field: SerializeField] public Rendering.ReflectionProbeTimeSlicingMode timeSlicingMode { get; set; }
        [field: SerializeField] public float intensity { get; set; } = 1f;
        [field: SerializeField] public Vector3 size { get; set; } = new Vector3(10f, 10f, 10f);
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public float farClipPlane { get; set; } = 1000f;
        [field: SerializeField] public int resolution { get; set; } = 128;
        [field: SerializeField] public bool hdr { get; set; } = true;
        [field: SerializeField] public bool boxProjection { get; set; }
        [field: SerializeField] public float blendDistance { get; set; } = 1f;
        [field: SerializeField] public int importance { get; set; } = 1;
        [field: SerializeField] public int cullingMask { get; set; } = -1;
        [field: SerializeField] public Texture customBakedTexture { get; set; }
        public Texture texture => customBakedTexture;
        public Bounds bounds => new Bounds(transform.position + center, size);

        public int RenderProbe() => RenderProbe(null);
        public int RenderProbe(RenderTexture targetTexture) => ++renderId;
        public bool IsFinishedRendering(int renderId) => true;
    }
}
