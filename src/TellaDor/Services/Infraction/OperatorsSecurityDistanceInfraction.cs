/*
 * Flags when perception detects entities with any of the configured tags within SecurityDistance
 * of the main vehicle, over the 0 to 180 angle range. Init fetches the perception controller and
 * creates the edge object. Update then queries perception each frame and passes the result to the
 * edge object, whose OnHigh handler fires the infraction. The component is not disabled at
 * injection, so Update runs before Init but returns early.
 */
using Perception;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using System.Collections.Generic;

namespace TellaDor.Services.Infraction
{
    public class OperatorsSecurityDistanceInfraction : InfractionMonobehaviour
    {
        [SerializeField]
        float SecurityDistance;

        IVehicleService vehicleService;
        IVehiclePerceptionController _vehiclePerception;

        FilteredSignalEdge flankedOperatorsSecurityDistance;

        Vector2 angles = new Vector2(0, 180);

        /// <summary>
        /// Inspector-set tag list, passed to the perception query unchanged.
        /// </summary>
        public List<Tags> EntityTags;

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            flankedOperatorsSecurityDistance = new FilteredSignalEdge(0.1f, 0.1f);
            flankedOperatorsSecurityDistance.OnHigh += OnOperatorsSecurityDistanceDetected;
            _initialized = true;
        }

        private void OnOperatorsSecurityDistanceDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;

            // SecurityDistance is passed for both distance arguments, with 0 for the last one.
            bool operatorsTooClose = _vehiclePerception.HasEntitiesOfTypesAround(EntityTags, angles, SecurityDistance, SecurityDistance, 0f);
            flankedOperatorsSecurityDistance.Update(operatorsTooClose);
        }


        public override bool IsInfringing()
        {
            return flankedOperatorsSecurityDistance != null && flankedOperatorsSecurityDistance.RawSignal;
        }

        public override void Dispose()
        {
            // Unsubscribes only if Init ran and created the edge object.
            if (_initialized)
                flankedOperatorsSecurityDistance.OnHigh -= OnOperatorsSecurityDistanceDetected;
            base.Dispose();
        }
    }

}
