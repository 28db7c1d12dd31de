/*
 * Fires an infraction when a tracked vehicle is driven with the brake held while its engine runs.
 * Init pulls the input, tracks and engine interior components from the main vehicle. Update then
 * requires all three of a running engine, either track non-zero and the brake pressed. It feeds
 * that result to a signal edge built with (1, 1), whose OnHigh raises the event.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class TracksBrakeDrivingInfraction : InfractionMonobehaviour
    {
        private IVehicleInput _input;
        private ITracks _tracksController;
        private IEngine _engine;

        private IVehicleService _vehicleService;

        private FilteredSignalEdge _flankedDrivingWithBrake;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            // Keeps Update from reading the components before Init has resolved them.
            enabled = false;
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            var mainVehicle = _vehicleService.MainVehicle.Dynamics;
            _input = mainVehicle.GetInteriorComponent<IVehicleInput>();
            _tracksController = mainVehicle.GetInteriorComponent<ITracks>();
            _engine = mainVehicle.GetInteriorComponent<IEngine>();

            _flankedDrivingWithBrake = new FilteredSignalEdge(1, 1);
            _flankedDrivingWithBrake.OnHigh += OnDrivingWithBrakeDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnDrivingWithBrakeDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;

            bool isBraking = _input.IsBraking();
            bool isEngineWorking = _engine.IsWorking();
            // Any non-zero track value counts, whatever its sign; e.g. a pivot with LeftTrack 0.5
            // and RightTrack -0.5 qualifies.
            bool tracksAreMoving = _tracksController.LeftTrack != 0 || _tracksController.RightTrack != 0;
            bool isTracksBrake = isEngineWorking && tracksAreMoving && isBraking;

            _flankedDrivingWithBrake.Update(isTracksBrake);
        }

        public override bool IsInfringing()
        {
            return _flankedDrivingWithBrake != null && _flankedDrivingWithBrake.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                _flankedDrivingWithBrake.OnHigh -= OnDrivingWithBrakeDetected;

            base.Dispose();
        }
    }
}
