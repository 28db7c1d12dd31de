namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the bones of a snow plough's blades at their recorded poses.
    /// </summary>
    public class ReplaySnowplowBladesPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
