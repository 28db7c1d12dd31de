namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a wheel loader's arm: the boom, bucket and steering joints of its wheel loader controls at their recorded poses.
    /// </summary>
    public class ReplayWheelLoaderPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
