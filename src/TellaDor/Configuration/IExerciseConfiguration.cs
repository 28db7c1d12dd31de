namespace TellaDor.Configuration
{
    /// <summary>
    /// The exercise that a scene is initialized with.
    /// </summary>
    public interface IExerciseConfiguration
    {
        IExerciseTemplate ExerciseTemplate { get; }
        global::TrainingManager.TmExercise TrainingManagerExercise { get; }
        string Id { get; set; }
        string Title { get; set; }
        string Description { get; set; }
    }
}
