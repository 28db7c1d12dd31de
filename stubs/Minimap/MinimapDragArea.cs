// Stand-in for the minimap package's drag area, the UI area over which the map is dragged (the
// renderer is a stand-in: nothing is dragged).
using UnityEngine;

namespace minimap
{
    public class MinimapDragArea : MonoBehaviour
    {
    }
}
