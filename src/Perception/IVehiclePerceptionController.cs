using System;
using TellaDor.Services.Passengers;

namespace Perception
{
    /// <summary>
    /// The perception of the user vehicle: the owner of its sensors and their events.
    /// </summary>
    public interface IVehiclePerceptionController
    {
        event Action<BusStopPassengersDescriptor> OnBusStopDetected;
        event Action<BusStopPassengersDescriptor> OnBusStopMissing;
        event Action<BusStopPassengersDescriptor> OnBusStopNearby;
        BusStopPassengersDescriptor GetNextBusStopEntity { get; }
        bool HasBusStopEntities { get; }
    }
}
