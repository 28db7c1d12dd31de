namespace TellaDor.Services
{
    /// <summary>
    /// A service started by the services loader; it reports when it is ready or why it failed.
    /// </summary>
    public interface IService
    {
        string ServiceName { get; }
        bool IsServiceReady { get; }
        event ServiceReady OnServiceReady;
        event ServiceInitializationFailed OnServiceFailed;
    }
}
