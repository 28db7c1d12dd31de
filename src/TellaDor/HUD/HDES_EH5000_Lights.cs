/*
 * Descriptor holding the beam, front, rear, blinker and warning light images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Lights : AbstractHComponentDescriptor
    {
        //LIGHTS
        public Image BeamLights;
        public Image FrontLights;
        public Image RearLights;
        public Image LeftBlinker;
        public Image RightBlinker;
        public Image Warning;
    }
}
