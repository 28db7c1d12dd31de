namespace TellaDor.Services
{
    /// <summary>
    /// The link with the launcher that starts the simulator: login, exercise and session results.
    /// </summary>
    public interface IInteropService
    {
    }
}
