/*
 * Descriptor holding the slow mode, fast mode and arm block images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BHP_SpecialFunctions : AbstractHComponentDescriptor
    {
        public Image SlowMode;
        public Image FastMode;
        public Image BlockArm;
    }
}
