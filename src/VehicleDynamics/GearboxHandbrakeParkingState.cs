namespace VehicleDynamics
{
    /// <summary>
    /// Handbrake parking positions; NEUTRAL is 3, the value passed to SetHandBrakeParking.
    /// </summary>
    public enum GearboxHandbrakeParkingState
    {
        NONE,
        PARKING,
        NEUTRAL = 3
    }
}
