namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Format version written at the start of a replay file.
    /// </summary>
    public enum ReplayVersion
    {
        v0
    }
}
