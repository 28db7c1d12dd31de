/*
 * Flags stopping on a railway: handbrake applied, perception reporting a railway under the
 * vehicle, and speed below 2 km/h. Init gathers the input, perception controller and rigidbody and
 * creates the edge object. Update returns early until Init has run, then passes the conjunction of
 * the three readings to the edge object each frame. Its OnHigh handler fires the infraction.
 */
using Perception;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ParkedInARailwayInfracction : InfractionMonobehaviour
    {
        IVehicleService _vehicleService;
        FilteredSignalEdge _flankedStoppedInARailway;
        IVehicleInput _input;
        IVehiclePerceptionController _vehiclePerception;
        IVehicleRigidbody _vehiclePhysics;

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            IVehicle vehicle = _vehicleService.MainVehicle.Dynamics;
            _input = vehicle.GetInteriorComponent<IVehicleInput>();
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehiclePhysics = vehicle.VehicleRigidbody;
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
            if(!_initialized) return;

            bool isHandBrakeActive = _input.IsHandbrake();
            bool isinARailway = _vehiclePerception.InARailway;
            // Strictly below 2 km/h, and the speed is not taken as absolute.
            bool isLowSpeed = _vehiclePhysics.SpeedInKilometersPerHour() < 2f;

            _flankedStoppedInARailway.Update(isHandBrakeActive && isinARailway && isLowSpeed);
        }

        public override bool IsInfringing()
        {
            return _flankedStoppedInARailway != null && _flankedStoppedInARailway.RawSignal;
        }

        public override void Dispose()
        {
            // Unsubscribes only if Init ran and created the edge object.
            if(_initialized) _flankedStoppedInARailway.OnHigh -= OnStoppedInARailwayDetected;

            base.Dispose();
        }
    }
}
