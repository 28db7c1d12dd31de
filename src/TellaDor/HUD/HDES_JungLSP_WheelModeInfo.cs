/*
 * Descriptor holding three wheel mode images and a rotation dial image for a HUD element; it has
 * no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_JungLSP_WheelModeInfo : AbstractHComponentDescriptor
    {
        public Image Wheel360;
        public Image Wheel180Forward;
        public Image Wheel180Reverse;
        public Image RotationDial;
    }
}
