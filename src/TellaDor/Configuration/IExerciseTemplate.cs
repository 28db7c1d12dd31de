namespace TellaDor.Configuration
{
    /// <summary>
    /// The exercise template an exercise configuration is made from.
    /// </summary>
    public interface IExerciseTemplate
    {
        string Id { get; set; }
        Param[] Parameters { get; }
    }
}
