namespace VehiclePhysics
{
    /// <summary>
    /// Slots of the simulator's own data bus channel (Channel.Simulation).
    /// </summary>
    public static class Simulation
    {
        public const int IGNITION = 0;
    }
}
