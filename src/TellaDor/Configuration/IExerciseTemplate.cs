namespace TellaDor.Configuration
{
    /// <summary>
    /// The exercise template an exercise configuration is made from.
    /// </summary>
    public interface IExerciseTemplate
    {
        string Id { get; set; }
        string Title { get; set; }
        string Description { get; set; }
        int ExerciseTime { get; set; }
        Param[] Parameters { get; }
        global::TrainingManager.TmExercise TrainingManagerExercise { get; set; }
    }
}
