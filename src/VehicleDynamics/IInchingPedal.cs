/*
 * Holds the inching pedal value, both readable and writable by callers.
 */
namespace VehicleDynamics
{
    public interface IInchingPedal
    {
        float InchingPedalValue { get; set; }
    }
}
