using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.Passengers;

namespace Perception
{
    /// <summary>
    /// What the user vehicle perceives: whether it is under a ceiling or roof, on a railway or near
    /// power lines, and when it hits a cone or passes a stop line; what its parking, blind-spot and
    /// expansion-joint sensors report, and the tagged entities around it.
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
        event Action<bool> OnParkingSensorActivated;
        event Action<bool> OnExpansionJointSensorActivated;
        bool IsParkingSensorActivated { get; }
        float DistanceDetectedInParkingSensor { get; }
        bool IsParkingSensorEnabled { get; }
        bool IsEntityInParkingSensor { get; }
        int ParkingSensorDistanceComparer { get; }
        bool IsEntityInBlindSpotOnTheLeft { get; }
        bool IsEntityInBlindSpotOnTheRight { get; }
        bool HasEntitiesOfTypesAround(List<Tags> tags, Vector2 angles, float maxDistance, float maxVisibleDistance, float minSeconds = 0f);
    }
}
