/*
 * Descriptor holding bars for fuel, water, converter oil, hydraulic oil and retarder oil
 * temperatures, plus a retarder bar and icon.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_DP_Indicators : AbstractHComponentDescriptor
    {
        public Bar FuelBar;
        public Bar WaterTemperatureBar;
        public Bar ConverterOilTemperatureBar;
        public Bar HydraulicOilTemperatureBar;
        public Bar Retarder;
        public Image RetarderIcon;
        public Bar RetarderOilTemperature;
    }
}
