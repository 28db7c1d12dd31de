using Zenject;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// That script joins all inputs of machinery
    /// </summary>
    public class ForkliftInput : VehicleDynamicsProBasicInput
    {
        /// <summary>
        /// Adds fork control to the basic input.
        /// </summary>
        public ForkInput forkInput;
    }
}
