namespace TellaDor.Configuration
{
    /// <summary>
    /// The exercise that a scene is initialized with.
    /// </summary>
    public interface IExerciseConfiguration
    {
        IExerciseTemplate ExerciseTemplate { get; }
    }
}
