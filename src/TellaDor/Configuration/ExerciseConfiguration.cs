namespace TellaDor.Configuration
{
    /// <summary>
    /// An exercise made from a template, with its own id, title and description.
    /// </summary>
    public class ExerciseConfiguration : IExerciseConfiguration
    {
        public ExerciseConfiguration(IExerciseTemplate exerciseTemplate)
        {
            ExerciseTemplate = exerciseTemplate;
        }

        public IExerciseTemplate ExerciseTemplate { get; private set; }

        /// <summary>
        /// The training manager exercise of the template, if the exercise is one.
        /// </summary>
        public global::TrainingManager.TmExercise TrainingManagerExercise => ExerciseTemplate?.TrainingManagerExercise;
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
