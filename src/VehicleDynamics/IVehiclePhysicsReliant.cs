namespace VehicleDynamics
{
    /// <summary>
    /// An interior component that the vehicle hands its physics controller to when it is set up.
    /// </summary>
    public interface IVehiclePhysicsReliant
    {
        void SetVehiclePhysics(VehiclePhysics.VehicleBase vehicleBase);
    }
}
