/*
 * Exposes the static SimMode state through the ISimulatorModes interface. Every member reads
 * SimMode directly, and the class holds no state of its own, so all instances give the same
 * answers.
 */
namespace TellaDor.SimulatorModes
{
    /// <summary>
    /// The installed mode as a service.
    /// </summary>
    public class SimulatorModes : ISimulatorModes
    {
        public Mode Mode => SimMode.InstallationMode;
        public bool IsSimulationMode() => SimMode.IsSimulationMode();
        public bool IsInstructorMode() => SimMode.IsInstructorMode();
        public bool IsReplayMode() => SimMode.IsReplayMode();
        public bool IsTrainingManagerMode() => SimMode.IsTrainingManagerMode();
    }
}
