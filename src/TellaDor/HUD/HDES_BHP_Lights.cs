/*
 * Descriptor holding the front lights and warning images for a HUD component.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BHP_Lights : AbstractHComponentDescriptor
    {
        public Image FrontLights;
        public Image Warning;
    }
}
