namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the graphic wheels of the wheels pivot descriptors under the object (not its own, which the wheels pivot recorder records) at their recorded poses.
    /// </summary>
    public class ReplayMultipleWheelsPivotPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
