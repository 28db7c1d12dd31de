namespace VehicleDynamics
{
    /// <summary>
    /// Cargo placement and viscosity choices of a vehicle's load.
    /// </summary>
    public class Cargo
    {
        public enum LoadPosition
        {
            Inferior,
            Middle,
            Superior
        }

        public enum ViscosityMode
        {
            Low,
            Medium,
            High
        }
    }
}
