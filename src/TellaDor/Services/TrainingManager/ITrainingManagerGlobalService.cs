namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The training manager across scenes: the run options and goals of the exercise being played.
    /// </summary>
    public interface ITrainingManagerGlobalService
    {
        global::TrainingManager.Options GetOptions();
        /// <summary>
        /// The goals of the exercise being played.
        /// </summary>
        System.Collections.Generic.List<global::TrainingManager.TMGoal> GetObjectives();
        /// <summary>
        /// Whether the goals are on show.
        /// </summary>
        bool GetDisplayObjectives();
        void Clear();
    }
}
