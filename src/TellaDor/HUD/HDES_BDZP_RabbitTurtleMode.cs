/*
 * Descriptor with slow and fast mode images and a mode switch ratio that defaults to 0.5.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BDZP_RabbitTurtleMode : AbstractHComponentDescriptor
    {
        public Image SlowMode;
        public Image FastMode;
        public float switchModeRatio = .5F;
    }
}
