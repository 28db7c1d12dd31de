namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The training manager in the exercise scene: its steps, its script parsing errors and the
    /// end of the exercise.
    /// </summary>
    public interface ITrainingManagerSceneService : ISceneService
    {
        event System.Action OnExerciseEnded;
        string ParsingErrors { get; set; }
        T GetStep<T>() where T : BaseTrainingManagerStep;
        void EndExercise();
    }
}
