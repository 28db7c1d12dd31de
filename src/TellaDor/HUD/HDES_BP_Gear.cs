/*
 * Descriptor holding the neutral image and the text that shows gears.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BP_Gear : AbstractHComponentDescriptor
    {
        public Image Neutral;
        public Text GearsText;
    }
}
