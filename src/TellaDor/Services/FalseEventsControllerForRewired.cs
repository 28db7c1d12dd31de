namespace TellaDor.Services
{
    /// <summary>
    /// Scripting events emulator, bound by the global input installer. Nothing presses buttons or
    /// moves axes through it, so it has no members.
    /// </summary>
    public class FalseEventsControllerForRewired
    {
    }
}
