/*
 * Describes turning an ignition failure on or off for a given cause, with an optional accelerator
 * value.
 */
namespace VehicleDynamics
{
    public interface IExcavatorIgnitionFailure
    {
        bool IsFailing { get; }
        void SetIgnitionFailure(ExcavatorIgnitionFailure.Cause cause, bool enable, float accelValue = 0.0f);
    }
}
