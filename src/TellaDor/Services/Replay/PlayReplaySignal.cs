namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Fired when the replay plays.
    /// </summary>
    public class PlayReplaySignal
    {
    }
}
