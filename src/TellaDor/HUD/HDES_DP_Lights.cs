/*
 * Descriptor holding the beam, cross, front and rear fog, blinker and warning light images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_DP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image CrossLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image LeftBlinker;
        public Image RightBlinker;
        public Image Warning;
    }
}
