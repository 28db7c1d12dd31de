namespace VehicleDynamics
{
    /// <summary>
    /// Side of a wheel on its axle; same values as the physics package's VehicleBase.WheelPos.
    /// </summary>
    public enum WheelPosition
    {
        Default,
        Right
    }
}
