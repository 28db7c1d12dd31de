/*
 * Adds boom and bucket positions to the lift and tilt controls of IWheelLoaderWrapperBase.
 */
namespace VehicleDynamics
{
    public interface IMachineryBlade : IWheelLoaderWrapperBase
    {
        float BoomPosition { get; }
        float BucketPosition { get; }
    }
}
