/*
 * Raises a driving infraction when the main vehicle's engine is running, its speed is above a set
 * threshold and no gear is engaged. Dependencies are injected first, with the component disabled.
 * Init then looks up the gearbox and engine, creates the edge object and enables per-frame Update.
 * Update samples the three conditions and passes their conjunction to the edge object, whose
 * OnHigh handler fires the infraction event.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{

    public class NeutralGearDrivingInfraction : InfractionMonobehaviour
    {

        /// <summary>
        /// Threshold in metres per second that speed must strictly exceed, so with 2 a vehicle
        /// rolling at exactly 2 m/s is not flagged.
        /// </summary>
        public float SpeedInMetersPerSec;

        IGearbox gearbox;
        IVehicle vehicle;
        IEngine engine;
        IVehicleService vehicleService;

        FilteredSignalEdge flankedNeutralGearDriving;

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            // Keeps Unity from calling Update until Init has fetched the gearbox and engine that
            // Update reads.
            enabled = false;
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
            engine = vehicle.GetInteriorComponent<IEngine>();
            flankedNeutralGearDriving = new FilteredSignalEdge(1, 1);
            flankedNeutralGearDriving.OnHigh += OnNeutralGearDrivingDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnNeutralGearDrivingDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;

            bool speedOk = vehicle.VehicleRigidbody.SpeedInMeterPerSecond() > SpeedInMetersPerSec;
            // An automatic gearbox counts as engaged in any mode but N, and a manual one for any
            // nonzero gear index, negative values included.
            bool gearEngaged = gearbox.IsAutomatic() ? gearbox.GetAutomaticMode() != GearboxAutomaticGear.N : gearbox.Gear() != 0;
            bool engineWorking = engine.IsWorking();

            bool neutralGearDriving = engineWorking && speedOk && !gearEngaged;

            flankedNeutralGearDriving.Update(neutralGearDriving);
        }

        public override bool IsInfringing()
        {
            // Returns false until Init has created the edge object.
            return flankedNeutralGearDriving != null && flankedNeutralGearDriving.RawSignal;
        }

        public override void Dispose()
        {
            // Skips the unsubscription when Init never ran, because the edge object would still be
            // null.
            if (_initialized)
                flankedNeutralGearDriving.OnHigh -= OnNeutralGearDrivingDetected;
            base.Dispose();
        }
    }

}
