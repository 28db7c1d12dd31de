namespace VehicleDynamics
{
    public interface IStaticInfo
    {
        float MaxSpeed { get; }
        float SelfAlignmentTorqueFactor { get; }
        float AccelerationMSFactor { get; }
        int MaxSpeedInfractionLimit { get; }
    }
}
