using System;
using TellaDor.Services.Passengers;
using UnityEngine;

namespace Perception
{
    /// <summary>
    /// The user vehicle's perception piece: it tells when the vehicle goes under a ceiling and out again.
    /// </summary>
    public class VehiclePerceptionController : MonoBehaviour, IVehiclePerceptionController
    {
        public event Action<bool> OnCeilingChanged;
#pragma warning disable 67
        public event Action<BusStopPassengersDescriptor> OnBusStopDetected;
        public event Action<BusStopPassengersDescriptor> OnBusStopMissing;
        public event Action<BusStopPassengersDescriptor> OnBusStopNearby;
#pragma warning restore 67

        /// <summary>
        /// This piece carries no bus-stop sensor: it never perceives a stop.
        /// </summary>
        public BusStopPassengersDescriptor GetNextBusStopEntity => null;
        public bool HasBusStopEntities => false;

        public bool HasCeiling { get; private set; }

        /// <summary>
        /// Under a roof: the vehicle has a ceiling above.
        /// </summary>
        public bool IsRoofed => HasCeiling;

#pragma warning disable 67
        public event Action OnConeCollision;
        public event Action OnStopTriggerEnterFromRightAngle;
        public event Action OnStopTriggerExit;
#pragma warning restore 67

        public bool InARailway { get; private set; }
        public bool HasPowerLineEntities { get; private set; }

        public void SetCeiling(bool hasCeiling)
        {
            if (HasCeiling == hasCeiling) return;
            HasCeiling = hasCeiling;
            OnCeilingChanged?.Invoke(hasCeiling);
        }
    }
}
