/*
 * Raises an infraction when the main vehicle goes faster than a set speed while the environment
 * reports icy weather. Setup happens in two stages. Init only subscribes to the vehicle-ready and
 * environment-configuration events. OnVehicleReady then captures the rigidbody, builds the signal
 * edge, hooks its OnHigh to the infraction event and enables the component. Only after that does
 * Update feed the over-speed condition to the edge each frame.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class SpeedLimitOnIcyTrack : InfractionMonobehaviour
    {
        /// <summary>
        /// Limit in km/h, compared against the absolute speed so reversing counts too; e.g. a
        /// reading of -25 becomes 25 and exceeds the default 20.
        /// </summary>
        [SerializeField] private float _maxSpeedAllowedOnIce = 20f;

        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;

        private IVehicleRigidbody _vehicleRigidbody;
        private FilteredSignalEdge _flankedSettedSpeedLimit;
        private bool _icyEnabled;

        [Inject]
        private void Inject(IVehicleService vehicleService, ITrafficService trafficService,
            IEnvironmentService environmentService)
        {
            // Keeps Update from running before OnVehicleReady has supplied the rigidbody and the
            // edge it reads.
            enabled = false;
            _environmentService = environmentService;
            _vehicleService = vehicleService;
        }
        public override bool IsInfringing()
        {
            return _flankedSettedSpeedLimit != null && _flankedSettedSpeedLimit.RawSignal;
        }

        #region Infraction base implementation

        public override void Init()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
        }

        private void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            // Re-evaluated on every configuration event, so a switch away from icy weather makes
            // Update stop feeding the edge until ice returns.
            _icyEnabled = environmentconfiguration.CurrentWeather == EnvironmentParams.TWeather.ICY;
        }

        private void Update()
        {
            // _icyEnabled starts false, so no speed is checked until an icy configuration has
            // arrived.
            if (!_initialized || !_icyEnabled) return;
            bool isOverSpeed =
                Mathf.Abs(_vehicleRigidbody.SpeedInKilometersPerHour()) > _maxSpeedAllowedOnIce;
            _flankedSettedSpeedLimit.Update(isOverSpeed);
        }

        private void OnVehicleReady()
        {
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedSettedSpeedLimit = new FilteredSignalEdge(0, 0);
            _flankedSettedSpeedLimit.OnHigh += OnSettedSpeedLimitDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnSettedSpeedLimitDetected()
        {
            FireInfractionEvent();
        }

        public override void Dispose()
        {
            // Guarded because the edge exists only after OnVehicleReady has run.
            if (_initialized)
            {
                _flankedSettedSpeedLimit.OnHigh -= OnSettedSpeedLimitDetected;
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }

            base.Dispose();
        }

        #endregion
    }
}
