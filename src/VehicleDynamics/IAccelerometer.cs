/*
 * Describes a source of the vehicle's acceleration as a Vector3.
 */
namespace VehicleDynamics
{
    public interface IAccelerometer
    {
        UnityEngine.Vector3 Acceleration { get; }
    }
}
