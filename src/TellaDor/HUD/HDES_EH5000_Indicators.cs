/*
 * Descriptor that pairs an array of bar segment images with a SetableSlider for each of water
 * temperature, oil pressure, oil temperature and fuel level.
 */
using UnityEngine.UI;
using VehiclePhysics.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Indicators : AbstractHComponentDescriptor
    {
        //INDICATORS
        public Image[] waterTempBar;
        public SetableSlider waterTemperatureSlider;
        public Image[] oilPressureBar;
        public SetableSlider oilPressureSlider;
        public Image[] oilTemperatureBar;
        public SetableSlider oilTemperatureSlider;
        public Image[] fuelLevelBar;
        public SetableSlider fuelLevelSlider;
    }
}
