namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Creates the exercise's steps and drives them.
    /// </summary>
    public interface ITrainingManagerStepManager
    {
        void Init(IExerciseConfiguration exerciseConfiguration);
        void FinalizeInScene();
        T GetStep<T>() where T : BaseTrainingManagerStep;
    }
}
