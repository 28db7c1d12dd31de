namespace VehicleDynamics
{
    public interface IStaticInfo
    {
        float MaxSpeed { get; }
        int MaxSpeedInfractionLimit { get; }
        float SelfAlignmentTorqueFactor { get; }
        float AccelerationMSFactor { get; }
    }
}
