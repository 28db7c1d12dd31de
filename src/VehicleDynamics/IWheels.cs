using VehicleDynamics.Components;

namespace VehicleDynamics
{
    public interface IWheels
    {
        IWheelState[] WheelStates();
    }
}
