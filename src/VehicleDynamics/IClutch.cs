/*
 * Describes a clutch exposed as one normalized value that can be read and set.
 */
namespace VehicleDynamics
{
    public interface IClutch
    {
        float NormalizedClutch { get; set; }
    }
}
