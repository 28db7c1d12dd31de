/*
 * Holds the normalized steering value, both readable and writable by callers.
 */
namespace VehicleDynamics
{
    public interface ISteer
    {
        float NormalizedSteer { get; set; }
    }
}
