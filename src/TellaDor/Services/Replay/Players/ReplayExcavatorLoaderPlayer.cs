namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a face shovel's arm: the swing, boom, arm and bucket joints of its excavator loader controls at their recorded poses.
    /// </summary>
    public class ReplayExcavatorLoaderPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
