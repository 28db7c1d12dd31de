/*
 * Lists the breakdowns a vehicle can have, from tyre, clutch and brake failures to fuel,
 * temperature, oil-pressure and track-tension faults.
 */
namespace VehicleDynamics.Breakdown
{
    public enum Id
    {
        ClutchBroken,
        Puncture,
        BlowoutLeftTire,
        EngineFailure,
        NoFuel,
        Overheating,
        HighCoolingLiquidTemperature,
        HighHydraulicOilTemperature,
        HighMotorOilTemperature,
        HighTracksTension,
        LowMotorOilPreassure,
        LowTransmissionOilTemperature,
        MissingCoolingLiquidTemperatureFeedback,
        BrakeFailure
    }
}
