namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the vehicle's loading ramp (the transform that its ramp control moves) at their recorded poses.
    /// </summary>
    public class ReplayRampPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
