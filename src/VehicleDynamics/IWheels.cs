namespace VehicleDynamics
{
    public interface IWheels
    {
        IWheelState[] WheelStates();
    }
}
