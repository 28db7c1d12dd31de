/*
 * Fires an infraction when the vehicle has a positive speed just after coming within range of a
 * mine crusher. ApproachedForward runs a small state machine each frame. It polls perception for a
 * crusher until one is found, then checks speed once on the next frame and records the result in
 * hasInfringed. It keeps polling until the crusher is out of range, which resets the checks.
 * Update feeds hasInfringed to a signal edge whose OnHigh raises the event.
 */
using System.Collections.Generic;
using Perception;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class WrongApproachToCrusherInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Passed as both distance arguments of the perception query; as a serialized field it
        /// stays 0 unless set in the inspector.
        /// </summary>
        [SerializeField] private float approachDistance;

        private IVehicleService vehicleService;

        private IVehiclePerceptionController _vehiclePerception;
        private IVehicleRigidbody vehicleRigidbody;
        private FilteredSignalEdge flankedWrongApproachToCrusher;

        /// <summary>
        /// Passed unchanged to every perception query alongside approachDistance.
        /// </summary>
        private Vector2 angles = new Vector2(0f, 180f);
        bool hasApproached = false;
        bool direccionChecked = false;
        bool hasInfringed = false;


        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            enabled = false;
        }

        public override void Init()
        {
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            flankedWrongApproachToCrusher = new FilteredSignalEdge(0.1f, 0.1f);
            flankedWrongApproachToCrusher.OnHigh += OnflankedWrongApproachToCrusherDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnflankedWrongApproachToCrusherDetected()
        {
            FireInfractionEvent();
        }

        private void ApproachedForward()
        {
            if (!hasApproached)
            {
                // While nothing is in range, direccionChecked and hasInfringed are cleared every
                // frame, so moving away ends any infraction signal.
                hasApproached = _vehiclePerception.HasEntitiesOfTypesAround(new List<Tags>() {Tags.MineCrusher}, angles,
                    approachDistance, approachDistance);
                direccionChecked = false;
                hasInfringed = false;
            }
            else if (hasApproached && !direccionChecked)
            {
                direccionChecked = true;
                // Runs once, on the frame after detection; e.g. 0.3 m/s sets hasInfringed, while 0
                // or a negative reading clears it.
                if (vehicleRigidbody.SpeedInMeterPerSecond() > 0)
                {
                    hasInfringed = true;
                }
                else
                {
                    hasInfringed = false;
                }
            }
            else if (hasApproached && direccionChecked)
            {
                // hasInfringed keeps its value while the crusher stays in range, so the edge sees
                // the same result until the vehicle leaves.
                hasApproached = _vehiclePerception.HasEntitiesOfTypesAround(new List<Tags>() {Tags.MineCrusher}, angles,
                    approachDistance, approachDistance);
            }
        }

        private void Update()
        {
            if (!_initialized) return;

            ApproachedForward();
            bool isWrongApproachToCrusher = hasInfringed;
            flankedWrongApproachToCrusher.Update(isWrongApproachToCrusher);
        }

        public override bool IsInfringing()
        {
            return flankedWrongApproachToCrusher != null && flankedWrongApproachToCrusher.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                flankedWrongApproachToCrusher.OnHigh -= OnflankedWrongApproachToCrusherDetected;
            base.Dispose();
        }
    }
}
