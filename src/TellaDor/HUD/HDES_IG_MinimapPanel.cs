using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// The instructor's minimap panel: the background the map draws on, its canvas and the area
    /// over which it is dragged.
    /// </summary>
    public class HDES_IG_MinimapPanel : AbstractHComponentDescriptor
    {
        public GameObject Background;
        public Canvas miniMapCanvas;
        public GameObject DragArea;
    }
}
