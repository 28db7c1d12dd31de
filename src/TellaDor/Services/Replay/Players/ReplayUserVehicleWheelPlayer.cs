namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the user vehicle's wheels (its wheel colliders) at their recorded poses.
    /// </summary>
    public class ReplayUserVehicleWheelPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
