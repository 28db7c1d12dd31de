// Stand-in for UnityEngine.UI.GraphicRaycaster: the canvas's raycaster; it finds no graphic, as nothing is drawn (engine stand-in, not the engine's code).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
    }
}
