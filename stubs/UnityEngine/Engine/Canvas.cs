// Stand-in for UnityEngine.Canvas: keeps its render settings; draws nothing (engine stand-in, not the engine's code).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [field: SerializeField] public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        [field: SerializeField] public Camera worldCamera { get; set; }
        [field: SerializeField] public float planeDistance { get; set; } = 100f;
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public int targetDisplay { get; set; }
        [field: SerializeField] public bool pixelPerfect { get; set; }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
}
