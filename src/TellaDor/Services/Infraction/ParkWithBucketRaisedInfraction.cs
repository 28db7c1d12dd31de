/*
 * Flags a main vehicle held on the handbrake at no more than 1 m/s while its dump body is raised
 * to at least 0.05. Init fetches the input, dumper and rigidbody before enabling Update. Each
 * frame, Update combines the three readings and passes the result to the edge object, whose OnHigh
 * handler fires the infraction.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class ParkWithBucketRaisedInfraction : InfractionMonobehaviour
    {

        IVehicle vehicle;
        IVehicleInput input;
        IDumper dumper;
        IVehicleRigidbody vehicleRB;
        IVehicleService vehicleService;

        FilteredSignalEdge flankedParkWithBucketRaised;

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            // Keeps Update from running before Init has fetched the components it reads.
            enabled = false;
            this.vehicleService = vehicleService;

        }

        public override void Init()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            input = vehicle.GetInteriorComponent<IVehicleInput>();
            dumper = vehicle.GetInteriorComponent<IDumper>();
            vehicleRB = vehicle.VehicleRigidbody;
            enabled = true;
            flankedParkWithBucketRaised = new FilteredSignalEdge(0.1f, 0.1f);
            flankedParkWithBucketRaised.OnHigh += OnParkWithBucketRaisedDetected;
            _initialized = true;
        }

        private void OnParkWithBucketRaisedDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;

            // Only a speed strictly above 1 m/s counts as moving, so a rolling vehicle is not
            // flagged even with the handbrake on.
            bool movingSpeed = vehicleRB.SpeedInMeterPerSecond() > 1;
            bool handbrakeActive = input.IsHandbrake() && !movingSpeed;
            // A DumpPosition of 0.05 or more counts as raised, so 0.04 is treated as lowered.
            bool bucketRaised = dumper.DumpPosition >= 0.05f;

            bool parkWithBucketRaised = bucketRaised && handbrakeActive;
            flankedParkWithBucketRaised.Update(parkWithBucketRaised);
        }

        public override bool IsInfringing()
        {
            return flankedParkWithBucketRaised != null && flankedParkWithBucketRaised.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                flankedParkWithBucketRaised.OnHigh -= OnParkWithBucketRaisedDetected;
            base.Dispose();
        }
    }

}
