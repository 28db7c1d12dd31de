namespace VehicleDynamics
{
    public interface IWheelState
    {
        string wheelColName { get; }
        float angularVelocity { get; }
    }
}
