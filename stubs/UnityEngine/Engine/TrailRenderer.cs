// Stand-in for UnityEngine.TrailRenderer: keeps its settings; no trail is recorded (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        [field: SerializeField] public float time { get; set; } = 5f;
        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;
        [field: SerializeField] public float widthMultiplier { get; set; } = 1f;
        [field: SerializeField] public Color startColor { get; set; } = Color.white;
        [field: SerializeField] public Color endColor { get; set; } = Color.white;
        [field: SerializeField] public bool emitting { get; set; } = true;
        [field: SerializeField] public bool autodestruct { get; set; }
        [field: SerializeField] public float minVertexDistance { get; set; } = 0.1f;
        public int positionCount => 0;
        public void Clear() { }
    }
}
