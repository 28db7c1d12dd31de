/*
 * Flags exceeding a configured speed while the environment applies an aquaplaning modifier. After
 * Init, two setup paths run independently: vehicle readiness creates the edge object and enables
 * Update, and each environment configuration recomputes whether aquaplaning is on. Update does
 * nothing until both have happened. While aquaplaning is off, the edge object gets no new input at
 * all rather than false.
 */
using System.Linq;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class SpeedLimitOnAquaplaning : InfractionMonobehaviour
    {
        /// <summary>
        /// In km/h, compared by magnitude and strictly exceeded: 50 is allowed and -51 is flagged.
        /// </summary>
        [SerializeField] private float _maxSpeedAllowedOnAquaplaning = 50;

        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;
        private IVehicleRigidbody _vehicleRigidbody;
        private FilteredSignalEdge _flankedSettedSpeedLimit;
        private bool _aquaplaningEnabled;

        [Inject]
        void Inject(IVehicleService vehicleService, ITrafficService trafficService, IEnvironmentService environmentService)
        {
            enabled = false;
            _environmentService = environmentService;
            _vehicleService = vehicleService;
        }

        public override bool IsInfringing()
        {
            return _flankedSettedSpeedLimit != null && _flankedSettedSpeedLimit.RawSignal;
        }

        public override void Init()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
        }

        private void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            // Matches by runtime type, so subclasses of AquaplaningModifier also count; an empty
            // modifier list turns the check off.
            _aquaplaningEnabled = environmentconfiguration.ModifiersApplied.Any(p => p is AquaplaningModifier);
        }

        private void Update()
        {
            // Both conditions are needed because the rigidbody and edge object exist only after
            // OnVehicleReady.
            if (!_initialized || !_aquaplaningEnabled) return;

            bool overSpeedLimit = Mathf.Abs(_vehicleRigidbody.SpeedInKilometersPerHour()) > _maxSpeedAllowedOnAquaplaning;

            _flankedSettedSpeedLimit.Update(overSpeedLimit);
        }

        private void OnVehicleReady()
        {
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedSettedSpeedLimit = new FilteredSignalEdge(0.1f, 0.1f);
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
            // Both unsubscriptions depend on _initialized, which only OnVehicleReady sets.
            if (_initialized)
            {
                _flankedSettedSpeedLimit.OnHigh -= OnSettedSpeedLimitDetected;
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }
            base.Dispose();
        }
    }
}
