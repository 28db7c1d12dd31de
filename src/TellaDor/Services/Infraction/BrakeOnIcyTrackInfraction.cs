/*
 * Detects hard braking above a minimum speed, outside roofed areas, while the current weather is
 * icy. Inject keeps the component disabled. Init reads the perception controller, waits for the
 * vehicle-ready callback and tracks weather changes, evaluating the present weather immediately.
 * OnVehicleReady supplies the input, rigidbody and signal edge, then enables Update. Update feeds
 * the brake condition to the edge each frame, and its OnHigh raises the infraction.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class BrakeOnIcyTrackInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Percentage (0-1) of brake force to detect the infraction
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float _icyTrackBrakePercent = 0.3f;

        [SerializeField]
        private float _minRequiredSpeed = 20f;

        private IEnvironmentService _environmentService;
        private VehicleDynamics.IVehicleService _vehicleService;
        private FilteredSignalEdge _flankedBrakeOnIcyTrack;
        private VehicleDynamics.IVehicleInput _vehicleInput;
        private bool _icyEnabled;
        private VehicleDynamics.IVehicleRigidbody _vehicleRigidbody;
        private Perception.IVehiclePerceptionController _vehiclePerception;

        [InjectAttribute]
        private void Inject(VehicleDynamics.IVehicleService vehicleService, IEnvironmentService environmentService)
        {
            // Update reads the input and rigidbody, which only exist after OnVehicleReady, so the
            // component starts disabled.
            enabled = false;
            _environmentService = environmentService;
            _vehicleService = vehicleService;
        }

        public override bool IsInfringing()
        {
            return _flankedBrakeOnIcyTrack != null ? _flankedBrakeOnIcyTrack.RawSignal : false;
        }

        public override void Init()
        {
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
            // Evaluates the weather already set, so an icy start is recognised without a later
            // configuration event.
            EnviroConfigHandler(_environmentService.EnvironmentConfig);
        }

        private void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            // Only the ICY weather value enables detection; any other weather turns it off on the
            // next configuration event.
            _icyEnabled = environmentconfiguration.CurrentWeather == EnvironmentParams.TWeather.ICY;
        }

        private void Update()
        {
            if (!_initialized || !_icyEnabled)
                return;

            // Example: brake 0.4 at 25 km/h on an open icy road gives raw true; brake 0.3 exactly,
            // or 20 km/h exactly, gives false since both checks are strict.
            bool raw = _vehicleInput.Brake() > _icyTrackBrakePercent && _vehicleRigidbody.SpeedInKilometersPerHour() > _minRequiredSpeed && !_vehiclePerception.IsRoofed;
            _flankedBrakeOnIcyTrack.Update(raw);
        }

        private void OnVehicleReady()
        {
            _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedBrakeOnIcyTrack = new FilteredSignalEdge(.1f, .1f);
            _flankedBrakeOnIcyTrack.OnHigh += OnBrakeOnIcyTrackDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnBrakeOnIcyTrackDetected()
        {
            FireInfractionEvent();
        }

        /// <summary>
        /// Dispose Method 
        /// </summary>
        public override void Dispose()
        {
            // Both detachments depend on _initialized, which is only set in OnVehicleReady.
            if (_initialized)
            {
                _flankedBrakeOnIcyTrack.OnHigh -= OnBrakeOnIcyTrackDetected;
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }
            base.Dispose();
        }
    }
}
