namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's fixed figures: top speed, the speed limit of the speeding infraction, and the
    /// factors of the self-alignment torque and of the acceleration.
    /// </summary>
    public interface IStaticInfo
    {
        float MaxSpeed { get; set; }
        int MaxSpeedInfractionLimit { get; }
        float SelfAlignmentTorqueFactor { get; set; }
        float AccelerationMSFactor { get; set; }
    }
}
