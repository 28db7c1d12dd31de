namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the vehicle's mirrors, as the driver adjusts them at their recorded poses.
    /// </summary>
    public class ReplayRearviewsPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
