namespace TellaDor.EventLog
{
    /// <summary>
    /// The breakdown ids of the event history, by the name of the vehicle's breakdown; a breakdown
    /// the history does not know is Unknown (000).
    /// </summary>
    public enum SocratesBreakdownID
    {
        Unknown,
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
