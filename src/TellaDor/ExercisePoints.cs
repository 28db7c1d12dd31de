namespace TellaDor
{
    /// <summary>
    /// The points of the current exercise.
    /// </summary>
    public class ExercisePoints
    {
    }
}
