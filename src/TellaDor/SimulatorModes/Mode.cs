/*
 * Lists the four modes the simulator can be installed in.
 */
namespace TellaDor.SimulatorModes
{
    public enum Mode
    {
        Simulation,
        Instructor,
        Replay,
        TrainingManager
    }
}
