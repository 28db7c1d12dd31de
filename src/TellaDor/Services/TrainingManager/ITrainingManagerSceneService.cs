namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The training manager in the exercise scene: its steps, its script parsing errors, the
    /// goals' objectives and the end of the exercise.
    /// </summary>
    public interface ITrainingManagerSceneService : ISceneService
    {
        event System.Action OnExerciseEnded;
        string ParsingErrors { get; set; }
        T GetStep<T>() where T : BaseTrainingManagerStep;
        void EndExercise();
        /// <summary>
        /// The exercise script's objective for the goal: its count and the repetitions it needs.
        /// </summary>
        MojoSharp.Context.Objective GetObjective(global::TrainingManager.TMGoal goal);
    }
}
