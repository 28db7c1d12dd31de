/*
 * Descriptor holding the belt, handbrake and preheating images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BeltHandbrakePreheating : AbstractHComponentDescriptor
    {
        public Image Belt;
        public Image Handbrake;
        public Image Preheating;
    }
}
