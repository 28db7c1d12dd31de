namespace TellaDor
{
    /// <summary>
    /// The exercise of a free practice session.
    /// </summary>
    public class FreeExercise
    {
    }
}
