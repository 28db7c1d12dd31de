namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a traffic vehicle's wheels (its physics descriptor's wheel colliders) at their recorded poses.
    /// </summary>
    public class ReplayTrafficVehicleWheelsPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
