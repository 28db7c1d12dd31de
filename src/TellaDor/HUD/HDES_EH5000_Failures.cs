/*
 * Descriptor holding failure lamp images, several in colour variants. Cooling liquid overheating
 * has white, amber and red images, while oil pressure, oil temperature, fuel level and hydraulic
 * temperature each have white and red. A separate group covers caution, warning, engine overheat,
 * low transmission oil pressure, high hydraulic oil temperature and crawler tension.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Failures : AbstractHComponentDescriptor
    {
        //FAILURES
        public Image caution;

        //FAILURES
        public Image coolingLiquidOverheatingWhite;
        public Image coolingLiquidOverheatingAmbar;
        public Image coolingLiquidOverheatingRed;

        public Image oilPressureWhite;
        public Image oilPressureRed;

        public Image oilTemperatureWhite;
        public Image oilTemperatureRed;

        public Image fuelLevelWhite;
        public Image fuelLevelRed;

        //special operational status
        public Image warning;
        public Image engineOverHeat;
        public Image transmissionOilPressureLow;
        public Image hydraulicOilTempHigh;
        public Image crawlerTension;

        //hydraulic temp
        public Image hydraulicTempWhite;
        public Image hydraulicTempRed;
    }
}
