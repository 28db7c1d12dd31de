/*
 * Extends IEngine with vibration, engine and refrigerant temperatures, and a power-train switch.
 */
namespace VehicleDynamics
{
    public interface IEngineExtended : IEngine
    {
        float NormalizedEngineVibration { get; }
        float engineTemperature { get; }
        float refrigerantTemperature { get; }
        bool PowerTrainEnabled { get; set; }
    }
}
