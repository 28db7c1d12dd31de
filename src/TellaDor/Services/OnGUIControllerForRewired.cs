namespace TellaDor.Services
{
    /// <summary>
    /// Input from on-screen GUI controls; no screen control feeds it in this build, so it binds no
    /// interface.
    /// </summary>
    public class OnGUIControllerForRewired
    {
    }
}
