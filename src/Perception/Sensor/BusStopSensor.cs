/*
 * Tracks bus stops in two tiers from bus-stop stimuli. Within maxDistance a stop is detected
 * (OnBusStopDetected, and OnBusStopMissing when it leaves); within indicationDistance as well it
 * is nearby (OnBusStopNearby). Stimuli are matched by their source Transform, and the
 * BusStopPassengersDescriptor is read from that Transform's grandparent. Each Update also drops
 * detected stops that are no longer in the stimulus collection. GetNextBusStop returns the closest
 * detected stop facing the vehicle's way and subscribes to that stop collider's trigger, so
 * OnBusStopEnter fires when the user vehicle enters it. The subscription is removed when the stop
 * stops being detected. Init must run before Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Stimulus;
using TellaDor.Services.Passengers;
using UnityEngine;
using VehicleDynamics;

namespace Perception.Sensor
{
    [Serializable]
    public class BusStopSensor : SensorBase
    {
        [Range(.1f, 100)]
        public float maxDistance = 100;

        [Range(.1f, 60)]
        public float indicationDistance = 60;

        public event Action<BusStopPassengersDescriptor> OnBusStopDetected;
        public event Action<BusStopPassengersDescriptor> OnBusStopMissing;
        public event Action<BusStopPassengersDescriptor> OnBusStopNearby;
        public event Action<BusStopPassengersDescriptor> OnBusStopEnter;

        /// <summary>
        /// Detected stops. GetNextBusStop sorts them by the distance field of the stored stimulus
        /// objects.
        /// </summary>
        private List<BusStopStimulus> _busStopObservables;
        private List<BusStopStimulus> _busStopNearby;
        /// <summary>
        /// Collider objects whose trigger enter event is subscribed. This list keeps each one from
        /// being subscribed twice.
        /// </summary>
        private List<GameObject> _busStopsSelected;
        private IVehicleService _vehicleService;

        [HideInInspector]
        public bool BusStopDetected { get => _busStopObservables.Count > 0; }
        private IEnumerable<BusStopStimulus> EntitiesDetected { get; set; }

        public void Init(IEnumerable<BusStopStimulus> entitiesDetected, IVehicleService vehicleService)
        {
            _busStopObservables = new List<BusStopStimulus>();
            _busStopNearby = new List<BusStopStimulus>();
            _busStopsSelected = new List<GameObject>();
            EntitiesDetected = entitiesDetected;
            _vehicleService = vehicleService;
        }

        public override void Update()
        {
            if (!enabled) return;
            CheckEntities();
        }

        private void CheckEntities()
        {
            foreach (var detectedEntity in EntitiesDetected)
            {
                if (detectedEntity.distance <= maxDistance)
                {
                    if (!ContainsBusStopStimulus(_busStopObservables, detectedEntity))
                        AddBusStopDetected(detectedEntity);

                    // The nearby test is nested inside the maxDistance branch, so a stop is nearby
                    // only within both distances. With the defaults of 100 and 60, a stop at 50
                    // joins both lists and a stop at 80 joins only the detected list.
                    if (detectedEntity.distance <= indicationDistance && !ContainsBusStopStimulus(_busStopNearby, detectedEntity))
                        AddBusStopNearby(detectedEntity);
                }
                else
                {
                    if (ContainsBusStopStimulus(_busStopObservables, detectedEntity))
                        RemoveBusStopDetected(detectedEntity);

                    // This branch runs only beyond maxDistance. A stop that moves from 50 to 80
                    // therefore stays nearby until it passes maxDistance or disappears from the
                    // collection.
                    if (detectedEntity.distance > indicationDistance && ContainsBusStopStimulus(_busStopNearby, detectedEntity))
                        RemoveBusStopNearby(detectedEntity);
                }
            }

            ClearMissingBusStops();
        }

        private void ClearMissingBusStops()
        {
            if (_busStopObservables == null || _busStopObservables.Count < 1) return;

            // The loop runs backwards because entries are removed during it.
            for (int i = _busStopObservables.Count - 1; i >= 0; i--)
            {
                if (!ContainsBusStopStimulus(EntitiesDetected, _busStopObservables[i]))
                {
                    // A vanished stop leaves both lists, and OnBusStopMissing is raised through
                    // RemoveBusStopDetected.
                    if (ContainsBusStopStimulus(_busStopNearby, _busStopObservables[i]))
                        RemoveBusStopNearby(_busStopObservables[i]);
                    RemoveBusStopDetected(_busStopObservables[i]);
                }
            }
        }

        private bool ContainsBusStopStimulus(IEnumerable<BusStopStimulus> source, BusStopStimulus value)
        {
            foreach (var stimulus in source)
            {
                // Matching is by source Transform, so a different stimulus object for the same
                // stop still counts as present.
                if ((stimulus.Source as Transform).Equals((value.Source as Transform)))
                    return true;
            }

            return false;
        }

        private void RemoveBusStopNearby(BusStopStimulus busStopStimulus)
        {
            // First throws when nothing matches, so callers check ContainsBusStopStimulus first.
            _busStopNearby.Remove(_busStopNearby.First(x => (x.Source as Transform).Equals((busStopStimulus.Source as Transform))));
        }

        private void AddBusStopNearby(BusStopStimulus busStopStimulus)
        {
            _busStopNearby.Add(busStopStimulus);
            if (ObjectUtil.IsNotNull(OnBusStopNearby))
                OnBusStopNearby.Invoke((busStopStimulus.Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>());
        }

        private void RemoveBusStopDetected(BusStopStimulus busStopStimulus)
        {
            _busStopObservables.Remove(_busStopObservables.First(x => (x.Source as Transform).Equals((busStopStimulus.Source as Transform))));
            BusStopPassengersDescriptor busStop = (busStopStimulus.Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>();
            // Dropping the trigger subscription here keeps OnBusStopEnter from firing for stops
            // that are no longer detected.
            UnsubscribeToBusStopTrigger(busStop.busStopCollider.gameObject);
            if (ObjectUtil.IsNotNull(OnBusStopMissing))
                OnBusStopMissing.Invoke(busStop);
        }

        private void AddBusStopDetected(BusStopStimulus busStopStimulus)
        {
            _busStopObservables.Add(busStopStimulus);
            if (ObjectUtil.IsNotNull(OnBusStopDetected))
                OnBusStopDetected.Invoke((busStopStimulus.Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>());
        }

        public BusStopPassengersDescriptor GetNextBusStop()
        {
            // Returns null before Init or after FinalizeInScene.
            if (ObjectUtil.IsNull(_busStopObservables)) return null;
            // The candidates are walked nearest first. A positive dot product means the stop's
            // direction and the vehicle's forward are less than 90 degrees apart; a stop facing
            // the opposite way gives about -1 and is skipped. Null is returned when no stop
            // qualifies.
            BusStopStimulus[] busStopObservableSorted = _busStopObservables.OrderBy(x => x.distance).ToArray();
            for (int i = 0; i < busStopObservableSorted.Length; i++)
            {
                if (Vector3.Dot((busStopObservableSorted[i].Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>().Direction.forward.normalized,
                        _vehicleService.MainVehicle.Dynamics.VehicleTransform.Forward.normalized) > 0)
                {
                    BusStopPassengersDescriptor busStop = (busStopObservableSorted[i].Source as Transform).parent.parent.GetComponent<BusStopPassengersDescriptor>();
                    // Only stops returned here get a trigger subscription, so OnBusStopEnter fires
                    // only for them.
                    SubscribeToBusStopTrigger(busStop.busStopCollider.gameObject);
                    return busStop;
                }
            }

            return null;
        }

        private void SubscribeToBusStopTrigger(GameObject busStopCollider)
        {
            if (_busStopsSelected.Contains(busStopCollider)) return;
            _busStopsSelected.Add(busStopCollider);
            busStopCollider.GetComponent<RigidBodyObservable>().OnTriggerEnterObserver += OnBusStopEnterObserver;
        }

        private void UnsubscribeToBusStopTrigger(GameObject busStopCollider)
        {
            if (!_busStopsSelected.Contains(busStopCollider)) return;
            _busStopsSelected.Remove(busStopCollider);
            busStopCollider.GetComponent<RigidBodyObservable>().OnTriggerEnterObserver -= OnBusStopEnterObserver;
        }

        private void OnBusStopEnterObserver(Collider col, GameObject self)
        {
            if (col.gameObject.layer == LayerMask.NameToLayer("P_UserVehicle"))
            {
                if (ObjectUtil.IsNotNull(OnBusStopEnter))
                    OnBusStopEnter.Invoke(self.transform.parent.parent.GetComponent<BusStopPassengersDescriptor>());
            }
        }

        public override void FinalizeInScene()
        {
            _busStopObservables.Clear();
            // After the lists are nulled, Init must run again before Update or BusStopDetected are
            // used.
            _busStopObservables = null;
            _busStopNearby.Clear();
            _busStopNearby = null;
        }
    }
}
