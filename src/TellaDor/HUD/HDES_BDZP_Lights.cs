/*
 * Descriptor holding the front and back light images for a HUD component.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BDZP_Lights : AbstractHComponentDescriptor
    {
        public Image FrontLights;
        public Image BackLights;
    }
}
