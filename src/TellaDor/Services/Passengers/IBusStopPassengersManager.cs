namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The passengers waiting at the stops and the stop requests of each passenger type.
    /// </summary>
    public interface IBusStopPassengersManager
    {
        void Init(BusStopPassengersDescriptor[] busStops);
        void SelectBusStop(BusStopPassengersDescriptor busStop);
        void Near(BusStopPassengersDescriptor busStop);
        void ForgetBusStop();
        void RequestStop(PassengerType type);
        bool IsStopRequested(PassengerType type);
        void ClearRequest(PassengerType type);
    }
}
