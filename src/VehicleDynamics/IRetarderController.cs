/*
 * Holds the retarder level as an int, both readable and writable.
 */
namespace VehicleDynamics
{
    public interface IRetarderController
    {
        int RealRetarderLevel { get; set; }
    }
}
