/*
 * Detects hard braking above a minimum speed, outside roofed areas, while an aquaplaning modifier
 * is active. Inject disables the component so Update stays off. Init takes the perception
 * controller, registers for the vehicle-ready callback and for environment changes, and applies
 * the current environment at once. OnVehicleReady fetches the input and rigidbody, builds the
 * signal edge, re-enables the component and sets _initialized. After that, Update feeds the brake
 * condition into the edge, whose OnHigh fires the infraction.
 */
using TellaDor.Services.EnvironmentService;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class BrakeOnAquaplaningInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Percentage (0-1) of brake force to detect the infraction
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float _aquaplaningBrakePercent = 0.3f;

        [SerializeField]
        private float _minRequiredSpeed = 20f;

        private IEnvironmentService _environmentService;
        private VehicleDynamics.IVehicleService _vehicleService;
        private FilteredSignalEdge _flankedBrakeOnAquaplaning;
        private VehicleDynamics.IVehicleInput _vehicleInput;
        private bool _aquaplaningEnabled;
        private VehicleDynamics.IVehicleRigidbody _vehicleRigidbody;
        private Perception.IVehiclePerceptionController _vehiclePerception;

        [InjectAttribute]
        private void Inject(VehicleDynamics.IVehicleService vehicleService, IEnvironmentService environmentService)
        {
            // Keeps Update from running before OnVehicleReady has fetched the vehicle input and
            // rigidbody it reads.
            enabled = false;
            _environmentService = environmentService;
            _vehicleService = vehicleService;
        }

        public override bool IsInfringing()
        {
            return _flankedBrakeOnAquaplaning != null ? _flankedBrakeOnAquaplaning.RawSignal : false;
        }

        public override void Init()
        {
            _vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _environmentService.OnEnvConfiguration += EnviroConfigHandler;
            // Applies the environment already in place rather than waiting for the next
            // OnEnvConfiguration event.
            EnviroConfigHandler(_environmentService.EnvironmentConfig);
        }

        private void EnviroConfigHandler(IEnvironmentConfiguration environmentconfiguration)
        {
            // True when any applied modifier is an AquaplaningModifier; an empty modifier list
            // gives false.
            _aquaplaningEnabled = environmentconfiguration.ModifiersApplied.Any(p => p is AquaplaningModifier);
        }

        private void Update()
        {
            if (!_initialized || !_aquaplaningEnabled)
                return;

            // Example: brake at 0.5 and 30 km/h under open sky gives raw true; the same brake
            // under a roof, or at exactly 20 km/h, gives false because both comparisons are
            // strict.
            bool raw = _vehicleInput.Brake() > _aquaplaningBrakePercent && _vehicleRigidbody.SpeedInKilometersPerHour() > _minRequiredSpeed && !_vehiclePerception.IsRoofed;
            _flankedBrakeOnAquaplaning.Update(raw);
        }

        private void OnVehicleReady()
        {
            _vehicleInput = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IVehicleInput>();
            _vehicleRigidbody = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            _flankedBrakeOnAquaplaning = new FilteredSignalEdge(.1f, .1f);
            _flankedBrakeOnAquaplaning.OnHigh += OnBrakeOnAquaplaningDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnBrakeOnAquaplaningDetected()
        {
            FireInfractionEvent();
        }

        /// <summary>
        /// Dispose Method 
        /// </summary>
        public override void Dispose()
        {
            // The edge and the environment subscription are only detached once the vehicle was
            // ready and _initialized was set.
            if (_initialized)
            {
                _flankedBrakeOnAquaplaning.OnHigh -= OnBrakeOnAquaplaningDetected;
                _environmentService.OnEnvConfiguration -= EnviroConfigHandler;
            }
            base.Dispose();
        }
    }
}
