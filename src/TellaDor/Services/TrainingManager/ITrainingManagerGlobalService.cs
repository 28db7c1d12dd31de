namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The training manager across scenes: the run options of the exercise being played.
    /// </summary>
    public interface ITrainingManagerGlobalService
    {
        global::TrainingManager.Options GetOptions();
        void Clear();
    }
}
