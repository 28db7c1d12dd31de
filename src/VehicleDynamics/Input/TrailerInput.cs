using Zenject;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// That script joins all inputs of trailer
    /// </summary>
    public class TrailerInput : VehicleDynamicsProBasicInput
    {
        /// <summary>
        /// The trailer module set, with its own brakes.
        /// </summary>
        public TrailerBrakesInput brakes;
        public AidsInput aidsInput;
        public CargoInput cargoInput;
        public DoorsInput doorsInput;
    }
}
