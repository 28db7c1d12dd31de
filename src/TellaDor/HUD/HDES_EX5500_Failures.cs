/*
 * Descriptor holding failure lamp images. Cooling liquid overheating has white, amber and red
 * images, while oil pressure, oil temperature, fuel level and hydraulic temperature each have
 * white and red. Engine overheat, low transmission oil pressure and crawler tension have one image
 * each.
 */
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics.UI;

namespace TellaDor.HUD
{
    public class HDES_EX5500_Failures : AbstractHComponentDescriptor
    {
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
        public Image engineOverHeat;
        public Image transmissionOilPressureLow;
        public Image crawlerTension;

        //hydraulic temp
        public Image hydraulicTempWhite;
        public Image hydraulicTempRed;
    }
}
