/*
 * Holds the normalized throttle value, both readable and writable by callers.
 */
namespace VehicleDynamics
{
    public interface IThrotle
    {
        float NormalizedThrotle { get; set; }
    }
}
