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
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
