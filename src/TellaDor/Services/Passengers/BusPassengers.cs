using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A bus's passengers and the stops on its route: the stops it serves, the one selected (to
    /// board at) and the one it is near, and the stop requests of each passenger type, kept until
    /// the bus serves them.
    /// </summary>
    public class BusPassengers : MonoBehaviour, IBusStopPassengersManager, IBusPassengers
    {
        private readonly HashSet<PassengerType> requests = new HashSet<PassengerType>();

        public BusStopPassengersDescriptor[] BusStops { get; private set; } = new BusStopPassengersDescriptor[0];
        public BusStopPassengersDescriptor SelectedBusStop { get; private set; }
        public BusStopPassengersDescriptor NearBusStop { get; private set; }

        public void Init(BusStopPassengersDescriptor[] busStops) => BusStops = busStops;

        public void SelectBusStop(BusStopPassengersDescriptor busStop) => SelectedBusStop = busStop;

        public void Near(BusStopPassengersDescriptor busStop) => NearBusStop = busStop;

        public void ForgetBusStop()
        {
            SelectedBusStop = null;
            NearBusStop = null;
        }

        public void RequestStop(PassengerType type) => requests.Add(type);

        public bool IsStopRequested(PassengerType type) => requests.Contains(type);

        public void ClearRequest(PassengerType type) => requests.Remove(type);

        public bool AnyStopRequest() => requests.Count > 0;
    }
}
