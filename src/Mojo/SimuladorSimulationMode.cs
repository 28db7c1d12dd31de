namespace Mojo
{
    /// <summary>
    /// Whether this simulator instance runs the simulation itself (not the instructor, replay or
    /// training-manager station).
    /// </summary>
    public static class SimuladorSimulationMode
    {
        public static bool IsSimulationMode() => SimMode.IsSimulationMode();
    }
}
