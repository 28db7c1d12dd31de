namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a blade: the boom and bucket joints of the wheel loader control in front of the vehicle (as MachineryBlade finds it) at their recorded poses.
    /// </summary>
    public class ReplayMachineryBladePlayer : ReplayMultipleTransformsPlayer
    {
    }
}
