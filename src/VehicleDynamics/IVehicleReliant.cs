namespace VehicleDynamics
{
    /// <summary>
    /// An interior component that the vehicle hands itself to when it is set up.
    /// </summary>
    public interface IVehicleReliant
    {
        void SetVehicle(Vehicle vehicle);
    }
}
