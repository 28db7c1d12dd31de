/*
 * Describes an emergency stop flag that can be read and set.
 */
namespace VehicleDynamics
{
    public interface IEmergencyStop
    {
        bool Stopped { get; set; }
    }
}
