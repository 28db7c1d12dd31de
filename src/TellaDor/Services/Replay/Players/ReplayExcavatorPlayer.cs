namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts an excavator's arm: the swing, boom, stick, bucket and sideshift joints of its excavator controls at their recorded poses.
    /// </summary>
    public class ReplayExcavatorPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
