using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The instructor's GPS panel: its root, the orthographic camera, the player icon and the zoom
    /// buttons.
    /// </summary>
    public class HDES_PI_GPSPanel : AbstractHComponentDescriptor
    {
        public RectTransform gpsRootPanel;
        public Camera gpsCamera;
        public Image playerIcon;
        public Button zoomIn;
        public Button zoomOut;
    }
}
