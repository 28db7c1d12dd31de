namespace TellaDor.Services
{
    /// <summary>
    /// Scripting events emulator: lets scripts press buttons and move axes as if the user did.
    /// </summary>
    public class FalseEventsControllerForRewired
    {
    }
}
