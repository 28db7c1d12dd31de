/*
 * Reports the vehicle's Rolling and Pitching angles as two floats.
 */
namespace VehicleDynamics
{
    public interface IInclinometer
    {
        float Rolling { get; }
        float Pitching { get; }
    }
}
