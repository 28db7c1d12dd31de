namespace TellaDor.Services
{
    /// <summary>
    /// The driver's targets for the exercise and the licence points: the points the exercise
    /// grants and those left after its infractions.
    /// </summary>
    public interface IDriverTargetService : ISceneService
    {
        int MaxPoints { get; }
        int CurrentPoints { get; }
    }
}
