namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Fired when the replay pauses.
    /// </summary>
    public class PauseReplaySignal
    {
    }
}
