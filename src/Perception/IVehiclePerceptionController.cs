using System;
using TellaDor.Services.Passengers;

namespace Perception
{
    /// <summary>
    /// What the user vehicle perceives: whether it is under a ceiling or roof, on a railway or near
    /// power lines, and when it hits a cone or passes a stop line.
    /// </summary>
    public interface IVehiclePerceptionController
    {
        event Action<bool> OnCeilingChanged;
    /// The perception of the user vehicle: the owner of its sensors and their events.
        event Action<BusStopPassengersDescriptor> OnBusStopDetected;
        event Action<BusStopPassengersDescriptor> OnBusStopMissing;
        event Action<BusStopPassengersDescriptor> OnBusStopNearby;
        BusStopPassengersDescriptor GetNextBusStopEntity { get; }
        bool HasBusStopEntities { get; }
        event Action OnConeCollision;
        event Action OnStopTriggerEnterFromRightAngle;
        event Action OnStopTriggerExit;
        bool IsRoofed { get; }
        bool InARailway { get; }
        bool HasPowerLineEntities { get; }
    }
}
