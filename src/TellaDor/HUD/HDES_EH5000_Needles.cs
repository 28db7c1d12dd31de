/*
 * Descriptor for four gauges: oil pressure, fuel, cooling liquid and oil temperature. Each gauge
 * has an ON needle and an OFF needle, and each needle has its own image. An array of indicator bar
 * images is held alongside them.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Needles : AbstractHComponentDescriptor
    {
        //NEEDLES
        public Needle oilPressureNeedleON;
        public Image oilPressureNeedleImageON;
        public Needle oilPressureNeedleOFF;
        public Image oilPressureNeedleImageOFF;
        public Needle fuelNeedleON;
        public Image fuelNeedleImageON;
        public Needle fuelNeedleOFF;
        public Image fuelNeedleImageOFF;
        public Needle coolingLiqNeedleON;
        public Image coolingLiqNeedleImageON;
        public Needle coolingLiqNeedleOFF;
        public Image coolingLiqNeedleImageOFF;
        public Needle oilTempNeedleON;
        public Image oilTempNeedleImageON;
        public Needle oilTempNeedleOFF;
        public Image oilTempNeedleImageOFF;
        public Image[] indicatorBars;
    }
}
