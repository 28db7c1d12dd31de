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
    /// The user vehicle's perception piece: it tells when the vehicle goes under a ceiling and out again,
    /// sees the tagged entities whose colliders enter its trigger (a sight stimulus each, measured
    /// from the vehicle's body) and runs its sensors on them each frame.
    /// </summary>
    public class VehiclePerceptionController : MonoBehaviour, IVehiclePerceptionController, IAwareness
    {
        public ParkingSensor parkingSensor = new ParkingSensor();
        public BlindSpotSensor blindSpotSensor = new BlindSpotSensor();
        public ExpansionJointSensor expansionJointSensor = new ExpansionJointSensor();
        public BrakingAreaSensor brakingAreaSensor = new BrakingAreaSensor();

        [Inject]
        private IVehicleService vehicleService;

        private readonly List<SightStimulus> entitiesDetected = new List<SightStimulus>();
        private bool sensorsReady;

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
            parkingSensor.onActivation += active => OnParkingSensorActivated?.Invoke(active);
            blindSpotSensor.Init(entitiesDetected);
            expansionJointSensor.Init(entitiesDetected, vehicleService);
            expansionJointSensor.OnActivation += active => OnExpansionJointSensorActivated?.Invoke(active);
            brakingAreaSensor.Init(entitiesDetected, vehicleService);
            sensorsReady = true;
        }

        private void Update()
        {
            if (!sensorsReady) return;
            foreach (var entity in entitiesDetected) entity.Update();
            entitiesDetected.RemoveAll(entity => entity.ShouldBeForgotten());
            parkingSensor.Update();
            blindSpotSensor.Update();
            expansionJointSensor.Update();
            brakingAreaSensor.Update();
        }

        private void OnDestroy()
        {
            if (!sensorsReady) return;
            expansionJointSensor.FinalizeInScene();
            brakingAreaSensor.FinalizeInScene();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponentInParent<MultiTag>() == null || entitiesDetected.Any(entity => entity.IsSameSource(other.transform))) return;
            entitiesDetected.Add(new SightStimulus(other.transform, this));
        }

        private void OnTriggerExit(Collider other)
        {
            entitiesDetected.RemoveAll(entity => entity.IsSameSource(other.transform));
        }

        /// <summary>
        /// Whether an entity with one of the tags is perceived within the angles either side of the
        /// vehicle's forward (x to y degrees), at most maxDistance away and maxVisibleDistance to its
        /// visible surface, and perceived for at least minSeconds.
        /// </summary>
        public bool HasEntitiesOfTypesAround(List<Tags> tags, Vector2 angles, float maxDistance, float maxVisibleDistance, float minSeconds = 0f)
        {
            return entitiesDetected.Any(entity => entity.multiTag != null && entity.multiTag.ContainsAnyTagInList(tags)
                && MathUtils.IsInRange(Mathf.Abs(entity.positionAngle), angles.x, angles.y)
                && entity.distance <= maxDistance && entity.minDistance <= maxVisibleDistance
                && Time.timeSinceLevelLoad - entity.detectedTimeStamp >= minSeconds);
        }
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
