using Zenject;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// That script joins all inputs of machinery
    /// </summary>
    public class SnowRemovalVehicleInput : VehicleDynamicsProBasicInput
    {
        /// <summary>
        /// Adds snow plough control.
        /// </summary>
        public SnowPlowInput snowPlowInput;
    }
}
