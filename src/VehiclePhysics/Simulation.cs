namespace VehiclePhysics
{
    /// <summary>
    /// Slots of the simulator's data bus channel (Channel.Simulation), past the motor grader's inputs (0-10).
    /// </summary>
    public static class Simulation
    {
        public const int IGNITION = 11;
    }
}
