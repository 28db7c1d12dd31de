using TellaDor.SimulatorModes;

/// <summary>
/// The mode this simulator instance was installed in, read by installers before any service exists.
/// </summary>
public static class SimMode
{
    public static Mode InstallationMode { get; set; } = Mode.Simulation;

    public static bool IsInstructorMode() => InstallationMode == Mode.Instructor;
    public static bool IsReplayMode() => InstallationMode == Mode.Replay;
    public static bool IsSimulationMode() => InstallationMode == Mode.Simulation;
    public static bool IsTrainingManagerMode() => InstallationMode == Mode.TrainingManager;
}
