namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// A part of an exercise run: the step manager creates one of every subtype, keeps those that
    /// the exercise needs, injects them, initializes them in order and updates them every frame.
    /// </summary>
    public abstract class BaseTrainingManagerStep
    {
        public virtual int GetOrder()
        {
            return 0;
        }

        public abstract bool ShouldAddStep(IExerciseConfiguration exerciseConfiguration);

        public virtual void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
        }

        public virtual void Update()
        {
        }

        public virtual void FinalizeInScene()
        {
        }
    }
}
