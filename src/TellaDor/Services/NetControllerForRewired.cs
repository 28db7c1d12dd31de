namespace TellaDor.Services
{
    /// <summary>
    /// Input events sent by the instructor station over the network; the build has no message
    /// channel for them, so it binds no interface and receives nothing.
    /// </summary>
    public class NetControllerForRewired
    {
    }
}
