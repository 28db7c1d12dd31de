namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the transforms of an AGX object whose several transforms are synced (the children of its AGXMultipleTransformsDescriptor) at their recorded poses.
    /// </summary>
    public class ReplayAGXTransformsPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
