/*
 * Keeps two lists of stimuli built from trigger contacts and runs everything from Unity's frame
 * loop. Start hands those lists or the vehicle service to each sensor, relays sensor events
 * through this class's own events, and sets sensorsReady last. Update, OnDestroy and two Has…
 * properties do nothing useful until then. Each frame the stimuli refresh and forgotten ones are
 * dropped before any sensor runs, and LogChanges runs after all of them. Queries such as
 * HasEntitiesOfTypesAround filter the same entity list the sensors read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Awareness;
using Perception.Sensor;
using Perception.Stimulus;
using TellaDor.Services.Passengers;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Perception
{
    /// <summary>
    /// The user vehicle's perception piece: it sees the tagged entities whose colliders enter its
    /// trigger (a sight stimulus each, measured from the vehicle's body; a bus stop also as a
    /// bus-stop stimulus) and runs its sensors on them each frame; its ceiling sensor tells when
    /// the vehicle goes under a ceiling and out again.
    /// </summary>
    public class VehiclePerceptionController : MonoBehaviour, IVehiclePerceptionController, IAwareness
    {
        /// <summary>
        /// Sensors are plain objects made with the controller. Their enabled flags can be changed
        /// before Start, which reads the lane departure sensor's.
        /// </summary>
        public ParkingSensor parkingSensor = new ParkingSensor();
        public BlindSpotSensor blindSpotSensor = new BlindSpotSensor();
        public ExpansionJointSensor expansionJointSensor = new ExpansionJointSensor();
        public BrakingAreaSensor brakingAreaSensor = new BrakingAreaSensor();
        public CeilingSensor ceilingSensor = new CeilingSensor();
        public ConeSensor coneSensor = new ConeSensor();
        public PowerLineSensor powerLineSensor = new PowerLineSensor();
        public BusStopSensor busStopSensor = new BusStopSensor();
        public LaneDepartureWarningSensor laneDepartureWarningSensor = new LaneDepartureWarningSensor();

        /// <summary>
        /// Filled by Zenject. Body walks through it on every read, so Position, Forward and Up need
        /// a main vehicle to exist.
        /// </summary>
        [Inject]
        private IVehicleService vehicleService;

        /// <summary>
        /// Passed to most sensors' Init, so Add and RemoveAll here change the very list object they
        /// were given.
        /// </summary>
        private readonly List<SightStimulus> entitiesDetected = new List<SightStimulus>();
        private readonly List<BusStopStimulus> busStopsDetected = new List<BusStopStimulus>();
        /// <summary>
        /// Set only at the end of Start. If Start throws midway, it stays false and the sensors are
        /// never updated or finalised.
        /// </summary>
        private bool sensorsReady;
        /// <summary>
        /// Last values LogChanges reported. All start false, so a sensor that is true on its first
        /// frame is logged once.
        /// </summary>
        private bool blindLeft, blindRight, parkingEntity, powerLine;

        public event Action<bool> OnParkingSensorActivated;
        public event Action<bool> OnExpansionJointSensorActivated;

        public bool IsParkingSensorActivated => parkingSensor.isActivated;
        public float DistanceDetectedInParkingSensor => parkingSensor.minDistance;
        public bool IsParkingSensorEnabled => parkingSensor.enabled;
        public bool IsEntityInParkingSensor => parkingSensor.isEntity;
        public int ParkingSensorDistanceComparer => parkingSensor.leftRightComparer;
        public bool IsEntityInBlindSpotOnTheLeft => blindSpotSensor.detectedOnTheLeft;
        public bool IsEntityInBlindSpotOnTheRight => blindSpotSensor.detectedOnTheRight;

        private Transform Body => vehicleService.MainVehicle.Dynamics.VehicleTransform.Transform;
        public Vector3 Position => Body.position;
        public Vector3 Forward => Body.forward;
        public Vector3 Up => Body.up;

        private void Start()
        {
            parkingSensor.Init(vehicleService);
            // Relayed through lambdas, so handlers added to this class's events after Start still
            // receive later sensor events.
            parkingSensor.onActivation += active => OnParkingSensorActivated?.Invoke(active);
            blindSpotSensor.Init(entitiesDetected);
            expansionJointSensor.Init(entitiesDetected, vehicleService);
            expansionJointSensor.OnActivation += active => OnExpansionJointSensorActivated?.Invoke(active);
            brakingAreaSensor.Init(entitiesDetected, vehicleService);
            // The braking-area sensor's deceleration event is only logged, not relayed.
            brakingAreaSensor.OnVehicleDecelerating += decelerating => Debug.Log("Perception escape lane, decelerating: " + decelerating);
            // The ceiling is looked for straight above this piece, which sits on the roof.
            ceilingSensor.Init(gameObject, Vector3.zero);
            ceilingSensor.onCeilingChanged += SetCeiling;
            // The ceiling sensor's OnEnable is called by hand here, after its handler is attached.
            ceilingSensor.OnEnable();
            coneSensor.Init(entitiesDetected);
            coneSensor.ConeCollision += () =>
            {
                Debug.Log("Perception cone collision");
                OnConeCollision?.Invoke();
            };
            powerLineSensor.Init(entitiesDetected);
            busStopSensor.Init(busStopsDetected, vehicleService);
            busStopSensor.OnBusStopDetected += busStop => OnBusStopDetected?.Invoke(busStop);
            busStopSensor.OnBusStopMissing += busStop => OnBusStopMissing?.Invoke(busStop);
            busStopSensor.OnBusStopNearby += busStop => OnBusStopNearby?.Invoke(busStop);
            // Init runs only when the sensor is enabled, yet its Update and FinalizeInScene are
            // called regardless.
            if (laneDepartureWarningSensor.enabled) laneDepartureWarningSensor.Init(vehicleService);
            sensorsReady = true;
        }

        private void Update()
        {
            if (!sensorsReady) return;
            // Stimuli refresh first and forgotten ones are removed before the sensors run, so no
            // sensor reads an entry due to be dropped this frame.
            foreach (var entity in entitiesDetected) entity.Update();
            entitiesDetected.RemoveAll(entity => entity.ShouldBeForgotten());
            foreach (var busStop in busStopsDetected) busStop.Update();
            busStopsDetected.RemoveAll(busStop => busStop.ShouldBeForgotten());
            parkingSensor.Update();
            blindSpotSensor.Update();
            expansionJointSensor.Update();
            brakingAreaSensor.Update();
            ceilingSensor.Update();
            coneSensor.Update();
            powerLineSensor.Update();
            busStopSensor.Update();
            laneDepartureWarningSensor.Update();
            // Runs after every sensor so it compares this frame's values.
            LogChanges();
        }

        /// <summary>
        /// Logs each side's blind spot, the parking sensor's nearest entity and a power line in contact
        /// as they come and go.
        /// </summary>
        private void LogChanges()
        {
            if (blindLeft != blindSpotSensor.detectedOnTheLeft || blindRight != blindSpotSensor.detectedOnTheRight)
            {
                blindLeft = blindSpotSensor.detectedOnTheLeft;
                blindRight = blindSpotSensor.detectedOnTheRight;
                Debug.Log("Perception blind spot left: " + blindLeft + ", right: " + blindRight);
            }
            // The test compares the cached flag with the new value, so flipping it stores that
            // value. For example, with the cache false and the sensor active with an entity at 1.5
            // m, it flips to true and logs "entity at 1.50 m".
            if (parkingEntity != (parkingSensor.isActivated && parkingSensor.isEntity))
            {
                parkingEntity = !parkingEntity;
                Debug.Log(parkingEntity ? "Perception parking sensor: entity at " + parkingSensor.minDistance.ToString("0.00") + " m" : "Perception parking sensor: clear");
            }
            if (powerLine != powerLineSensor.PowerLineDetected)
            {
                powerLine = !powerLine;
                Debug.Log("Perception power line in contact: " + powerLine);
            }
        }

        private void OnDestroy()
        {
            // Only sensors with a FinalizeInScene call are finalised; the parking and blind-spot
            // sensors get none here.
            if (!sensorsReady) return;
            expansionJointSensor.FinalizeInScene();
            brakingAreaSensor.FinalizeInScene();
            ceilingSensor.FinalizeInScene();
            coneSensor.FinalizeInScene();
            powerLineSensor.FinalizeInScene();
            busStopSensor.FinalizeInScene();
            laneDepartureWarningSensor.FinalizeInScene();
        }

        private void OnTriggerEnter(Collider other)
        {
            var multiTag = other.GetComponentInParent<MultiTag>();
            // Colliders without a MultiTag on themselves or a parent are ignored, and a transform
            // already seen adds nothing. The bus-stop check runs only after a new sight stimulus
            // is added.
            if (multiTag == null || entitiesDetected.Any(entity => entity.IsSameSource(other.transform))) return;
            entitiesDetected.Add(new SightStimulus(other.transform, this));
            if (multiTag.ContainsTag(Tags.BusStop)) busStopsDetected.Add(new BusStopStimulus(other.transform, this));
        }

        private void OnTriggerExit(Collider other)
        {
            // Exit removes by transform from both lists whatever the tags, and removes nothing
            // when the transform is not listed.
            entitiesDetected.RemoveAll(entity => entity.IsSameSource(other.transform));
            busStopsDetected.RemoveAll(busStop => busStop.IsSameSource(other.transform));
        }

        /// <summary>
        /// Whether an entity with one of the tags is perceived within the angles either side of the
        /// vehicle's forward (x to y degrees), at most maxDistance away and maxVisibleDistance to its
        /// visible surface, and perceived for at least minSeconds.
        /// </summary>
        public bool HasEntitiesOfTypesAround(List<Tags> tags, Vector2 angles, float maxDistance, float maxVisibleDistance, float minSeconds = 0f)
        {
            // Entities without a MultiTag never match. The angle test uses the absolute angle, so
            // left and right count alike: with angles (0, 45), an entity at -30 degrees passes.
            // With the default minSeconds of 0, an entity detected this frame already qualifies.
            return entitiesDetected.Any(entity => entity.multiTag != null && entity.multiTag.ContainsAnyTagInList(tags)
                && MathUtils.IsInRange(Mathf.Abs(entity.positionAngle), angles.x, angles.y)
                && entity.distance <= maxDistance && entity.minDistance <= maxVisibleDistance
                && Time.timeSinceLevelLoad - entity.detectedTimeStamp >= minSeconds);
        }
        public event Action<bool> OnCeilingChanged;
        public event Action<BusStopPassengersDescriptor> OnBusStopDetected;
        public event Action<BusStopPassengersDescriptor> OnBusStopMissing;
        public event Action<BusStopPassengersDescriptor> OnBusStopNearby;

        public BusStopPassengersDescriptor GetNextBusStopEntity => busStopSensor.GetNextBusStop();
        /// <summary>
        /// False before Start finishes, whatever the sensor holds.
        /// </summary>
        public bool HasBusStopEntities => sensorsReady && busStopSensor.BusStopDetected;

        /// <summary>
        /// Written only by SetCeiling.
        /// </summary>
        public bool HasCeiling { get; private set; }

        /// <summary>
        /// Under a roof: the vehicle has a ceiling above.
        /// </summary>
        public bool IsRoofed => HasCeiling;

        public event Action OnConeCollision;
#pragma warning disable 67
        public event Action OnStopTriggerEnterFromRightAngle;
        public event Action OnStopTriggerExit;
#pragma warning restore 67

        public bool InARailway { get; private set; }
        public bool HasPowerLineEntities => sensorsReady && powerLineSensor.PowerLineDetected;

        private void SetCeiling(bool hasCeiling)
        {
            // Repeats are ignored, so the log and OnCeilingChanged fire only when the value really
            // changes.
            if (HasCeiling == hasCeiling) return;
            HasCeiling = hasCeiling;
            Debug.Log("Perception ceiling: " + hasCeiling);
            OnCeilingChanged?.Invoke(hasCeiling);
        }
    }
}
