namespace TellaDor.Configuration
{
    /// <summary>
    /// An exercise template as its file describes it.
    /// </summary>
    public class ExerciseTemplate : BaseExerciseConfiguration, IExerciseTemplate
    {
    }
}
