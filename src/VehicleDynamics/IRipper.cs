/*
 * Adds an input-blocking switch to the lift and tilt controls of IWheelLoaderWrapperBase.
 */
namespace VehicleDynamics
{
    public interface IRipper : IWheelLoaderWrapperBase
    {
        bool InputsBlocked { get; set; }
    }
}
