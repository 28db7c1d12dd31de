/*
 * Exposes the user's vehicle settings and the wind values as strings. It also converts cargo load
 * positions and viscosity modes from the dynamics' enums into the strings the menu shows.
 */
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
        string ParseLongitudinalLoadFromDynamicsToMenu(VehicleDynamics.Cargo.LoadPosition position);
        string ParseLateralLoadFromDynamicsToMenu(VehicleDynamics.Cargo.LoadPosition position);
        string ParseVerticalLoadFromDynamicsToMenu(VehicleDynamics.Cargo.LoadPosition position);
        string ParseViscosityLevelFromDynamicsToMenu(VehicleDynamics.Cargo.ViscosityMode viscosity);
    }
}
