/*
 * Descriptor for four gauges: oil pressure, hydraulic oil pressure, cooling liquid and oil
 * temperature. Each gauge has an ON needle and an OFF needle, and each needle has a matching
 * image. Unity serializes these fields by name, so renaming one drops the reference assigned in
 * the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EX5500_Needles : AbstractHComponentDescriptor
    {
        //NEEDLES
        public Needle oilPressureNeedleON;
        public Image oilPressureNeedleImageON;
        public Needle oilPressureNeedleOFF;
        public Image oilPressureNeedleImageOFF;

        public Needle oilHydraPressureNeeldleON;
        public Image oilHydraPressureNeeldleImageON;
        public Needle oilHydraPressureNeeldleOFF;
        public Image oilHydraPressureNeeldleImageOFF;

        public Needle coolingLiqNeedleON;
        public Image coolingLiqNeedleImageON;
        public Needle coolingLiqNeedleOFF;
        public Image coolingLiqNeedleImageOFF;

        public Needle oilTempNeedleON;
        public Image oilTempNeedleImageON;
        public Needle oilTempNeedleOFF;
        public Image oilTempNeedleImageOFF;
    }
}
