namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a backhoe loader's two arms: the joints of its front loader arm and of its back excavator arm, on a vehicle that has both at their recorded poses.
    /// </summary>
    public class ReplayBackhoeLoaderPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
