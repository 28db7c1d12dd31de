namespace VehicleFactory
{
    /// <summary>
    /// The user vehicle the exercise asks for, by its menu key.
    /// </summary>
    public class UserVehicleConfiguration
    {
        public string MenuKey { get; set; }
    }
}
