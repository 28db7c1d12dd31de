namespace TellaDor.Services.Impl
{
    /// <summary>
    /// The status a simulator announces; only one in Simulation can be connected to.
    /// </summary>
    public enum SimulatorStatus
    {
        Simulation
    }
}
