/*
 * Flags approaching stopped vehicles too fast: perception must see a VehicleStoppedOnRoad entity
 * within Distance over the 0 to 180 angle range while speed exceeds _maxSpeedAllowed. Init stores
 * the perception controller and waits for vehicle readiness. OnVehicleReady sets the tag list,
 * rigidbody and edge object, then enables Update. Update passes the combined check to the edge
 * object, whose OnHigh handler fires the infraction.
 */
using System.Collections.Generic;
using UnityEngine;
using Perception;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class SpeedLimitCrashInfraction : InfractionMonobehaviour
    {
        [SerializeField]
        float Distance;
        [SerializeField]
        float _maxSpeedAllowed;

        IVehicleService _vehicleService;
        IVehiclePerceptionController _vehiclePerception;

        FilteredSignalEdge crashDetected;

        Vector2 angles = new Vector2(0, 180);

        /// <summary>
        /// Built in OnVehicleReady with one fixed tag; no inspector setting changes it.
        /// </summary>
        List<Tags> _tagsToCheck;
        IVehicleRigidbody _vehicleRigidbody;

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            enabled = false;
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnCrashDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;

            // Speed is read only when perception finds a match, and it is not taken as absolute
            // here.
            bool approachingTooFast = _vehiclePerception.HasEntitiesOfTypesAround(_tagsToCheck, angles, Distance, Distance, 0f)
             && _vehicleRigidbody.SpeedInKilometersPerHour() > _maxSpeedAllowed;

            crashDetected.Update(approachingTooFast);
        }

        private void OnVehicleReady()
        {
            _tagsToCheck = new List<Tags>() { Tags.VehicleStoppedOnRoad };
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            // Created here rather than in Init, so IsInfringing returns false until the vehicle is
            // ready.
            crashDetected = new FilteredSignalEdge(0.1f, 0.1f);
            crashDetected.OnHigh += OnCrashDetected;
            enabled = true;
            _initialized = true;
        }

        public override bool IsInfringing()
        {
            return crashDetected != null && crashDetected.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                crashDetected.OnHigh -= OnCrashDetected;
            base.Dispose();
        }
    }
}
