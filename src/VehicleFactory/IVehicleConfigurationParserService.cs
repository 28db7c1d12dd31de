namespace VehicleFactory
{
    /// <summary>
    /// Reads the vehicle configuration of the current exercise.
    /// </summary>
    public interface IVehicleConfigurationParserService
    {
        UserVehicleConfiguration UserVehicle { get; }
        string WindSpace { get; }
        string WindDirection { get; }
        string WindIntesity { get; }
    }
}
