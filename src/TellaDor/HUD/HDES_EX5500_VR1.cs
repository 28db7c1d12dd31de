/*
 * Descriptor with hover and status images, a current status, off and on sprites, and an on flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EX5500_VR1 : AbstractHComponentDescriptor
    {
        public Image imageHover;
        public Image imageStatus;
        public Status currentStatus;
        public Sprite spriteOff;
        public Sprite spriteOn;
        public bool isOn;
    }
}
