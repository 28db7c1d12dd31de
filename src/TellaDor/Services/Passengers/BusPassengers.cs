using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A bus's passengers and the stops on its route: the stops it serves, the one selected (to
    /// board at) and the one it is near, and the stop requests of each passenger type, kept until
    /// the bus serves them. Passengers wait at the stops' boarding places (a prop passenger each,
    /// from the passenger factory); when the bus stands in the selected stop's area with a door
    /// open, those who asked for the stop get off at its alighting places and the waiting ones get
    /// on. Passengers ride one stop: near the next one, those on board ask for it. Each passenger
    /// adds its weight to the bus's load.
    /// </summary>
    public class BusPassengers : MonoBehaviour, IBusStopPassengersManager, IBusPassengers
    {
        /// <summary>
        /// A passenger's weight on the bus's load, in kg.
        /// </summary>
        public const float PassengerMass = 75f;

        private readonly HashSet<PassengerType> requests = new HashSet<PassengerType>();

        [InjectOptional] private IPassengerFactoryService passengerFactory;
        [Inject] private IVehicleService vehicleService;

        private BusStopPassengersDescriptor servedBusStop;

        public BusStopPassengersDescriptor[] BusStops { get; private set; } = new BusStopPassengersDescriptor[0];
        public BusStopPassengersDescriptor SelectedBusStop { get; private set; }
        public BusStopPassengersDescriptor NearBusStop { get; private set; }
        public int OnBoard { get; private set; }

        /// <summary>
        /// A prop passenger waits at each boarding place of each stop.
        /// </summary>
        public void Init(BusStopPassengersDescriptor[] busStops)
        {
            BusStops = busStops;
            if (passengerFactory == null) return;
            foreach (var busStop in busStops)
                foreach (var place in busStop.boardPassengers)
                    Hang(place, passengerFactory.AcquirePropPassenger(PassengerType.Common));
        }

        public void SelectBusStop(BusStopPassengersDescriptor busStop) => SelectedBusStop = busStop;

        public void Near(BusStopPassengersDescriptor busStop)
        {
            NearBusStop = busStop;
            if (OnBoard > 0 && busStop != servedBusStop) RequestStop(PassengerType.Common);
        }

        public void ForgetBusStop()
        {
            SelectedBusStop = null;
            NearBusStop = null;
        }

        public void RequestStop(PassengerType type) => requests.Add(type);

        public bool IsStopRequested(PassengerType type) => requests.Contains(type);

        public void ClearRequest(PassengerType type) => requests.Remove(type);

        public bool AnyStopRequest() => requests.Count > 0;

        private void Update()
        {
            var busStop = SelectedBusStop;
            if (busStop == null || busStop == servedBusStop || !StandsIn(busStop) || !AnyDoorOpen()) return;
            servedBusStop = busStop;
            int alighted = IsStopRequested(PassengerType.Common) ? Alight(busStop) : 0;
            ClearRequest(PassengerType.Common);
            int boarded = Board(busStop);
            var load = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ICargo>();
            if (load != null) load.IncreaseLoadPercentage((boarded - alighted) * PassengerMass / load.Payload);
            Debug.Log("Bus stop [" + busStop.name + "]: " + boarded + " passengers boarded, " + alighted + " alighted, " + OnBoard + " on board");
        }

        /// <summary>
        /// The bus stands still with its body in the stop's area.
        /// </summary>
        private bool StandsIn(BusStopPassengersDescriptor busStop)
        {
            var dynamics = vehicleService.MainVehicle.Dynamics;
            if (Mathf.Abs(dynamics.VehicleRigidbody.SpeedInKilometersPerHour()) > 0.5f) return false;
            Vector3 position = busStop.busStopCollider.InverseTransformPoint(dynamics.VehicleTransform.Position);
            position.y = busStop.busStopBounds.center.y;
            return busStop.busStopBounds.Contains(position);
        }

        private bool AnyDoorOpen()
        {
            var doors = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IDoorCollection>();
            return doors != null && doors.IsAnyOpen();
        }

        /// <summary>
        /// Those on board get off, one at each alighting place while there are places.
        /// </summary>
        private int Alight(BusStopPassengersDescriptor busStop)
        {
            int alighted = OnBoard;
            for (int i = 0; i < alighted && i < busStop.unboardPassengers.Count && passengerFactory != null; i++)
                Hang(busStop.unboardPassengers[i], passengerFactory.AcquirePropPassenger(PassengerType.Common));
            OnBoard = 0;
            return alighted;
        }

        /// <summary>
        /// The passengers waiting at the stop's boarding places get on: back into the factory's pool.
        /// </summary>
        private int Board(BusStopPassengersDescriptor busStop)
        {
            int boarded = 0;
            foreach (var place in busStop.boardPassengers)
            {
                if (place.transform.childCount == 0) continue;
                var holder = place.transform.GetChild(0);
                passengerFactory?.DestroyPassenger(holder.GetComponentInChildren<PassengerDescriptor>());
                Destroy(holder.gameObject);
                boarded++;
            }
            OnBoard += boarded;
            return boarded;
        }

        /// <summary>
        /// A prop passenger stands at the place, under a holder of its own.
        /// </summary>
        private static void Hang(PlaceDescriptor place, PassengerDescriptor passenger)
        {
            if (passenger == null) return;
            var holder = new GameObject("Passenger").transform;
            holder.SetParent(place.transform, false);
            passenger.transform.SetParent(holder, false);
        }
    }
}
