namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle service of vehicles built from components.
    /// </summary>
    public class ComponentBasedVehicleService : VehicleService
    {
    }
}
