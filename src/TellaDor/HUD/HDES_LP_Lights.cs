using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The forklift's light lamps: beams, front and rear work lights, blinkers and warning.
    /// </summary>
    public class HDES_LP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image FrontLights;
        public Image RearLights;
        public Image LeftBlinker;
        public Image RightBlinker;
        public Image Warning;
    }
}
