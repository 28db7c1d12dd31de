namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the camera pivots of the vehicle's camera pivot piece (they sway on their joint) at their recorded poses.
    /// </summary>
    public class ReplayCameraPivotPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
