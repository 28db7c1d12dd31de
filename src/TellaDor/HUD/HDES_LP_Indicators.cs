namespace TellaDor.HUD
{
    /// <summary>
    /// The forklift's gauge bars: fuel, water, converter oil and hydraulic oil temperature.
    /// </summary>
    public class HDES_LP_Indicators : AbstractHComponentDescriptor
    {
        public Bar FuelBar;
        public Bar WaterTemperatureBar;
        public Bar ConverterOilTemperatureBar;
        public Bar HydraulicOilTemperatureBar;
    }
}
