/*
 * Describes whether the fifth wheel is coupled.
 */
namespace VehicleDynamics
{
    public interface IFifthWheel
    {
        bool IsCoupled { get; }
    }
}
