namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the user vehicle's doors at their recorded poses.
    /// </summary>
    public class ReplayUserVehicleDoorPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
