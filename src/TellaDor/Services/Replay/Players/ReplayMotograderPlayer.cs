namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a motor grader's moving parts (its visual elements: articulation, chassis, wheels, circle, structure and moldboard) at their recorded poses.
    /// </summary>
    public class ReplayMotograderPlayer : ReplayMultipleTransformsPlayer
    {
    }
}
