using TellaDor.Configuration;
using TellaDor.Services;
using VehicleDynamics;

namespace VehicleFactory
{
    /// <summary>
    /// Reads the vehicle configuration from the exercise parameters: the user vehicle is the one
    /// VEHICLE_TYPE names, or the configured VEHICLE_TYPE when the exercise names none.
    /// </summary>
    public class VehicleConfigurationParserService : IVehicleConfigurationParserService
    {
        private readonly IContextService context;
        private readonly IConfiguration configuration;

        public VehicleConfigurationParserService(IContextService context, IConfiguration configuration)
        {
            this.context = context;
            this.configuration = configuration;
        }

        public UserVehicleConfiguration UserVehicle
        {
            get
            {
                if (!context.OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out string menuKey))
                    configuration.TryGetValue("VEHICLE_TYPE", out menuKey);
                return new UserVehicleConfiguration { MenuKey = menuKey };
            }
        }

        public string WindSpace => Parameter("WIND_SPACE");
        public string WindDirection => Parameter("WIND_DIRECTION");
        public string WindIntesity => Parameter("WIND_INTENSITY");

        /// <summary>
        /// The menu value of where the load sits or how viscous it is: its name in capitals
        /// (`MIDDLE`, `HIGH`), as the exercise parameters name them.
        /// </summary>
        public string ParseLongitudinalLoadFromDynamicsToMenu(Cargo.LoadPosition position) => position.ToString().ToUpperInvariant();
        public string ParseLateralLoadFromDynamicsToMenu(Cargo.LoadPosition position) => position.ToString().ToUpperInvariant();
        public string ParseVerticalLoadFromDynamicsToMenu(Cargo.LoadPosition position) => position.ToString().ToUpperInvariant();
        public string ParseViscosityLevelFromDynamicsToMenu(Cargo.ViscosityMode viscosity) => viscosity.ToString().ToUpperInvariant();

        /// <summary>
        /// The exercise's value of a parameter, or the configured one when the exercise names none.
        /// </summary>
        private string Parameter(string key)
        {
            if (!context.OriginalExerciseParameteres.TryGetValue(key, out string value))
                configuration.TryGetValue(key, out value);
            return value;
        }
    }
}
