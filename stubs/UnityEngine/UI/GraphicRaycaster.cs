// Stand-in for UnityEngine.UI.GraphicRaycaster: the canvas's raycaster; it finds no graphic, as nothing is drawn (engine stand-in, not the engine's code).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }

        [field: SerializeField] public bool ignoreReversedGraphics { get; set; } = true;
        [field: SerializeField] public BlockingObjects blockingObjects { get; set; }

        public override Camera eventCamera
        {
            get
            {
                var c = GetComponent<Canvas>();
                return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : c.worldCamera;
            }
        }
    }
}
