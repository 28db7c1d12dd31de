namespace VehicleDynamics.Components
{
    public interface IWheels
    {
        IWheelState[] WheelStates();
    }
}
