namespace VehicleFactory
{
    /// <summary>
    /// The factories of the user's vehicle, for the parts that other services add to it.
    /// </summary>
    public interface IVehicleFactoryService
    {
        UserVehicleFactory UserVehicleFactory { get; }
        MotorVehicleFactory MotorVehicleFactory { get; }
    }
}
