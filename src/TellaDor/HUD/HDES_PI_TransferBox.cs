/*
 * Descriptor for a transfer box with low, neutral and high transmission toggles, a mode image and
 * icon, and a separate neutral image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_TransferBox : AbstractHComponentDescriptor
    {
        public Toggle TransmissionLowToggle;
        public Toggle TransmissionNeutralToggle;
        public Toggle TransmissionHighToggle;

        public Image TrasmissionModImage;
        public Image TrasmissionModIcon;

        public Image TransferBoxNeutralImage;
    }
}
