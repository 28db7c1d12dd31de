/*
 * Descriptor holding the single grill dry indicator image.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_GrillDry : AbstractHComponentDescriptor
    {
        public Image GrillDry;
    }
}
