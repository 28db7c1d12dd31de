namespace TellaDor.Services
{
    /// <summary>
    /// The data bus of the replay and trainer-review modes: the recorded values are written into
    /// it by the replay players; it is ready from the start.
    /// </summary>
    public class ReplayDataBusService : DataBusValues, IDataBusService
    {
        public string ServiceName => GetType().ToString();
        public bool IsServiceReady => true;
        #pragma warning disable 67
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67
    }
}
