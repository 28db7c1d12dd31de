using Zenject;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// That script joins all inputs of machinery
    /// </summary>
    public class ReachStackerInput : VehicleDynamicsProBasicInput
    {
        /// <summary>
        /// Adds spreader control.
        /// </summary>
        public SpreaderInput spreaderInput;
    }
}
