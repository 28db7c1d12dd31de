/*
 * Fires an infraction when the vehicle gains cargo while tilted beyond a set angle, and separately
 * when it stays tilted that far. Init gets the sensor controller from the main vehicle and the
 * cargo manager from the deformable-terrain service. It builds two signal edges with different
 * arguments and enables itself only if both components exist. Each Update counts rising cargo as
 * digging and checks the raw rotation for wrong inclination. It feeds both edges, then stores the
 * cargo for the next frame's comparison.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class WrongDiggingOperationInfraction : InfractionMonobehaviour
    {
        private IVehicleService vehicleService;
        private FilteredSignalEdge flankedWrongDiggingOperation;
        private ISensorController vehicleSensor;
        private ISceneryCargoManager cargoManager;
        private IDeformableTerrainsOperationsService deformableTerrainsOperationsService;
        private FilteredSignalEdge flankedMovingInclinedForALongTime;

        /// <summary>
        /// Threshold applied to RotationRaw.x and to the absolute RotationRaw.z, in whatever units
        /// the sensor reports.
        /// </summary>
        [SerializeField] private float inclinationForInfraction;

        private float _lastCargo;

        bool isDigging;
        bool wrongInclination;

        [Inject]
        private void Inject(IVehicleService vehicleService,
            IDeformableTerrainsOperationsService deformableTerrainsOperationsService)
        {
            enabled = false;
            this.vehicleService = vehicleService;
            this.deformableTerrainsOperationsService = deformableTerrainsOperationsService;
        }

        public override void Init()
        {
            vehicleSensor = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
            cargoManager = deformableTerrainsOperationsService.GetCargoManager();

            flankedWrongDiggingOperation = new FilteredSignalEdge(0, 3);
            flankedMovingInclinedForALongTime = new FilteredSignalEdge(20, 0.5f);

            flankedWrongDiggingOperation.OnHigh += OnWrongDiggingOperationDetected;
            flankedMovingInclinedForALongTime.OnHigh += OnMovingForTooLongDetected;

            // The edges are built and subscribed even when a component is missing; then
            // _initialized stays false and Update never feeds them.
            if (cargoManager != null && vehicleSensor != null)
            {
                enabled = true;
                _initialized = true;
            }
        }

        private void OnWrongDiggingOperationDetected()
        {
            FireInfractionEvent();
        }

        private void OnMovingForTooLongDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;
            // Strictly greater than the last frame; e.g. 4.0 after 3.5 counts and an unchanged 4.0
            // does not. Since _lastCargo starts at 0, any cargo present on the first frame counts.
            isDigging = cargoManager.CargoInVehicle > _lastCargo;

            // x is compared signed and z by magnitude; e.g. with a threshold of 10, x = -15 gives
            // false but z = -15 gives true.
            wrongInclination = vehicleSensor.RotationRaw.x >= inclinationForInfraction ||
                               Mathf.Abs(vehicleSensor.RotationRaw.z) >= inclinationForInfraction;

            flankedMovingInclinedForALongTime.Update(wrongInclination);
            flankedWrongDiggingOperation.Update(wrongInclination && isDigging);

            _lastCargo = cargoManager.CargoInVehicle;
        }

        public override bool IsInfringing()
        {
            // Reports only the digging edge, not the inclination edge.
            return flankedWrongDiggingOperation != null && flankedWrongDiggingOperation.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                flankedWrongDiggingOperation.OnHigh -= OnWrongDiggingOperationDetected;
            base.Dispose();
        }
    }
}
