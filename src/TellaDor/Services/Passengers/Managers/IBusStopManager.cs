using System;

namespace TellaDor.Services.Passengers.Managers
{
    /// <summary>
    /// The bus stop the bus heads for, and the boarding requests at it.
    /// </summary>
    public interface IBusStopManager
    {
        event Action<BusStopPassengersDescriptor> OnBusStopSelected;
        event Action<BusStopPassengersDescriptor> OnBusStopNearby;
        BusStopPassengersDescriptor GetNextBusStop();
        void BoardPassengersRequest(PassengerType passengerType);
        bool IsUploadRequested(PassengerType type);
        void ReleaseAllRequests();
    }
}
