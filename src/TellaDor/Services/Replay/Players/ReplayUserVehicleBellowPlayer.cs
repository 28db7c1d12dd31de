namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the parts of an articulated vehicle's bellows (the children of its child "root", as VehicleBellowSync syncs them) at their recorded poses.
    /// </summary>
    public class ReplayUserVehicleBellowPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
