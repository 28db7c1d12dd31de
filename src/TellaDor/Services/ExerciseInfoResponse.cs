namespace TellaDor.Services
{
    /// <summary>
    /// The server's reply with an exercise's info, carried to the info screen.
    /// </summary>
    public class ExerciseInfoResponse
    {
    }
}
