/*
 * Holds a motorcycle's lean input, both readable and writable by callers.
 */
namespace VehicleDynamics
{
    public interface IMotorcycleLean
    {
        float LeanInput { get; set; }
    }
}
