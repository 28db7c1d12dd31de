/*
 * Descriptor for an auto speed mode panel: images for auto retard, off, auto cruise and their
 * preselected states, a retarder icon, speed unit texts and the target speed text.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_AutoSpeedMode : AbstractHComponentDescriptor
    {
        public Image AutoRetard;
        public Image Off;
        public Image AutoCruise;
        public Image AutoCruisePreselected;
        public Image AutoRetardPreselected;
        public Image RetarderIcon;
        public Text[] KmPerHourIconsInPanel;
        public Text TargetSpeed;
    }
}
