/*
 * Fires an infraction when the main vehicle stands still on a railway. Init resolves perception
 * and the rigidbody from the main vehicle and builds a signal edge. Update combines the
 * perception's railway flag with a speed below 2 km/h and feeds the result to the edge, whose
 * OnHigh raises the event.
 */
using Perception;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class StoppedInARailwayInfracction : InfractionMonobehaviour
    {
        private IVehicleService _vehicleService;

        private FilteredSignalEdge _flankedStoppedInARailway;

        private IVehiclePerceptionController _vehiclePerception;
        private IVehicleRigidbody _vehiclePhysics;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            var mainVehicle = _vehicleService.MainVehicle.Dynamics;
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehiclePhysics = mainVehicle.VehicleRigidbody;

            _flankedStoppedInARailway = new FilteredSignalEdge(0.1f, 0.1f);
            _flankedStoppedInARailway.OnHigh += OnStoppedInARailwayDetected;
            _initialized = true;
        }

        private void OnStoppedInARailwayDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            // The component is not disabled at injection, so Update runs from the start; this
            // guard keeps it off the fields until Init sets them.
            if (!_initialized) return;
            bool inRailway = _vehiclePerception.InARailway;
            // Signed comparison, so a reading of -5 km/h also counts as stopped.
            bool isStopped = _vehiclePhysics.SpeedInKilometersPerHour() < 2;
            bool isStoppedInARailway = inRailway && isStopped;
            _flankedStoppedInARailway.Update(isStoppedInARailway);
        }

        public override bool IsInfringing()
        {
            return _flankedStoppedInARailway != null && _flankedStoppedInARailway.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                _flankedStoppedInARailway.OnHigh -= OnStoppedInARailwayDetected;

            base.Dispose();
        }
    }
}
