/*
 * Descriptor pairing a needle and a filled bar for each of fuel, water temperature and hydraulic
 * oil temperature.
 */
namespace TellaDor.HUD
{
    public class HDES_BHP_Indicators : AbstractHComponentDescriptor
    {
        public Needle FuelNeedle;
        public FilledBar FuelBar;
        public Needle WaterTemperatureNeedle;
        public FilledBar WaterTemperatureBar;
        public Needle HydraulicOilTemperatureNeedle;
        public FilledBar HydraulicOilTemperatureBar;
    }
}
