namespace VehicleDynamics
{
    /// <summary>
    /// Steering modes of a lateral forklift's wheels.
    /// </summary>
    public enum LateralForkliftWheelMode
    {
        Mode_Standard,
        Mode_180,
        Mode_360
    }
}
