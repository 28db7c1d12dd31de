namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a dumper's body (the dump body joint of its dumper control) at their recorded poses.
    /// </summary>
    public class ReplayDumperPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
