/*
 * Descriptor holding an array of indicator images, filled bars for oil pressure, hydraulic oil
 * pressure, cooling liquid and oil temperature, and a fuel bar mask image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EX5500_Indicators : AbstractHComponentDescriptor
    {
        //INDICATORS

        public Image[] indicatorComponents;
        public FilledBar oilPressureBar;
        public FilledBar oilHydrPressureBar;
        public FilledBar coolingLiqBar;
        public FilledBar oilTemperatureBar;
        public Image fuelBarMask;
    }
}
