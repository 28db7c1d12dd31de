/*
 * Descriptor for the VR button: the Rewired action id it drives (default 1), status and hover
 * images, shutdown, off and on sprites, and the current status and on state that the component
 * updates.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_InteractableButton_VR : AbstractHComponentDescriptor
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int ActionOn = 1;

        public Image imageStatus;
        public Image imageHover;
        public Sprite spriteShutdown;
        public Sprite spriteOff;
        public Sprite spriteOn;
        public Status currentStatus;
        public bool isOn;
    }
}
