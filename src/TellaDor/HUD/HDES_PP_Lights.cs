/*
 * Holds Image references for eight light indicators: beam, full beam, front and rear fog,
 * position, warning and both blinkers.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image FullBeamLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image PositionLights;
        public Image Warning;
        public Image LeftBlinker;
        public Image RightBlinker;
    }
}
