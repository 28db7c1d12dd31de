namespace TellaDor.Services
{
    /// <summary>
    /// The results of a finished exercise, carried to the result info screen.
    /// </summary>
    public class ExerciseResult
    {
    }
}
