namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the graphic wheels of the object's wheels pivot descriptor at their recorded poses.
    /// </summary>
    public class ReplayWheelsPivotPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
