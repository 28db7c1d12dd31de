namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a ripper: the boom and bucket joints of the wheel loader control behind the vehicle (as Ripper finds it) at their recorded poses.
    /// </summary>
    public class ReplayRipperPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
