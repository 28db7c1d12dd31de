/*
 * Declares fixed vehicle figures, top speed and the speed-infraction limit, plus two adjustable
 * factors.
 */
namespace VehicleDynamics
{
    public interface IStaticInfo
    {
        float MaxSpeed { get; }
        float SelfAlignmentTorqueFactor { get; set; }
        float AccelerationMSFactor { get; set; }
        int MaxSpeedInfractionLimit { get; }
    }
}
