/*
 * Describes an extra brake torque that can be read and set.
 */
namespace VehicleDynamics
{
    public interface IExtendedBrakes
    {
        float AdditionalBrakeTorque { get; set; }
    }
}
