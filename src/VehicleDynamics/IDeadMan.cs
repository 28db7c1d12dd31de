/*
 * Describes a dead-man flag that can be read and set.
 */
namespace VehicleDynamics
{
    public interface IDeadMan
    {
        bool IsDead { get; set; }
    }
}
