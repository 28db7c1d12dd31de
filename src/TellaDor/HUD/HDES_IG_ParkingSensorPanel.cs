using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// In-game parking sensor panel: the sliding header and body, the left and right sensor icons
    /// and the distance text.
    /// </summary>
    public class HDES_IG_ParkingSensorPanel : AbstractHComponentDescriptor
    {
        public GameObject ParkingSensorHeader;
        public GameObject ParkingSensorBody;
        public Image LeftSensorImage;
        public Image RightSensorImage;
        public TextMeshProUGUI ParkingSensorText;
    }
}
