/*
 * Describes an engine: its RPM limits and whether it can stall, its live RPM, torque, power, load
 * and fuel rate, state checks, and fuel flow and ratio controls.
 */
namespace VehicleDynamics
{
    public interface IEngine
    {
        float IdleRpm { get; }
        float MinRpm { get; }
        float MaxRpm { get; }
        bool CanStall { get; }
        float Rpm();
        float Torque();
        float Power();
        bool IsStalled();
        bool IsWorking();
        float EngineLoad();
        float GetEngineFuelRate();
        void BlockFuelFlow(bool isBlocked);
        void SetFuelRatio(float ratio);
    }
}
