/*
 * Describes a query for the installed simulator mode and a test for each of its four values.
 */
namespace TellaDor.SimulatorModes
{
    public interface ISimulatorModes
    {
        Mode Mode { get; }
        bool IsSimulationMode();
        bool IsInstructorMode();
        bool IsReplayMode();
        bool IsTrainingManagerMode();
    }
}
