/*
 * Fires an infraction when the vehicle's ignition is off while the handbrake is not engaged. Init
 * resolves the input and the ignition controller from the main vehicle. Update feeds the
 * off-without-handbrake condition each frame to a signal edge built with (1, 1), whose OnHigh
 * raises the event.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class TurningOffWithoutHandBrakeInfraction : InfractionMonobehaviour
    {
        private IVehicleInput _input;
        private IIgnitionController _ignitionController;

        private IVehicleService _vehicleService;

        private FilteredSignalEdge _flankedParkingWithoutHandbrake;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            // Keeps Update from reading the input and ignition before Init has resolved them.
            enabled = false;
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            var mainVehicle = _vehicleService.MainVehicle.Dynamics;
            _input = mainVehicle.GetInteriorComponent<IVehicleInput>();
            _ignitionController = mainVehicle.GetInteriorComponent<IIgnitionController>();

            _flankedParkingWithoutHandbrake = new FilteredSignalEdge(1, 1);
            _flankedParkingWithoutHandbrake.OnHigh += OnParkingWithoutHandbrakeDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnParkingWithoutHandbrakeDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;
            bool isHandbrake = _input.IsHandbrake();
            // Only the Off state counts; any other ignition state leaves the condition false
            // whatever the handbrake does.
            bool isEngineOff = _ignitionController.KeyStatus == IgnitionState.Off;
            // Evaluated every frame rather than only at switch-off, so sitting with the ignition
            // off and the handbrake released keeps the condition true.
            bool isParkingWithoutHandbrake = isEngineOff && !isHandbrake;

            _flankedParkingWithoutHandbrake.Update(isParkingWithoutHandbrake);
        }

        public override bool IsInfringing()
        {
            return _flankedParkingWithoutHandbrake != null && _flankedParkingWithoutHandbrake.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                _flankedParkingWithoutHandbrake.OnHigh -= OnParkingWithoutHandbrakeDetected;

            base.Dispose();
        }
    }
}
