namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// Holds a vehicle's components and hands them to each other by contract.
    /// </summary>
    public interface IContainer
    {
        T GetVehicleComponent<T>() where T : class;
    }
}
