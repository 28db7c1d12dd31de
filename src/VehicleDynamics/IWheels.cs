/*
 * Gives every wheel's state and finds a wheel's index by axle and WheelPosition.
 */
using VehicleDynamics.Components;

namespace VehicleDynamics
{
    public interface IWheels
    {
        IWheelState[] WheelStates();
        int GetWheelIndex(int axle, WheelPosition position);
    }
}
