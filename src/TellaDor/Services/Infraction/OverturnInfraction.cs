/*
 * Flags the main vehicle as overturned when the absolute raw rotation about its x or z axis
 * reaches a configured inclination. Init gets the sensor controller, creates the edge object and
 * then enables Update. Update checks both axes each frame and passes the result to the edge
 * object, whose OnHigh handler fires the infraction.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class OverturnInfraction : InfractionMonobehaviour
    {

        IVehicleService vehicleService;
        FilteredSignalEdge flankedOverturn;
        ISensorController vehicleSensor;

        /// <summary>
        /// Compared with &gt;=, so a value exactly at the threshold on either axis counts; its
        /// units are those of RotationRaw.
        /// </summary>
        [SerializeField] float inclinationForInfraction;

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            enabled = false;
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            vehicleSensor = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
            flankedOverturn = new FilteredSignalEdge(0.1f, 0.1f);
            flankedOverturn.OnHigh += OnOverturnDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnOverturnDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;
            // Example: with a threshold of 45, x at -50 and z at 10 gives 50 >= 45, so it is
            // overturned; the direction of tilt does not matter.
            bool overturned = Mathf.Abs(vehicleSensor.RotationRaw.x) >= inclinationForInfraction ||
                Mathf.Abs(vehicleSensor.RotationRaw.z) >= inclinationForInfraction;
            flankedOverturn.Update(overturned);
        }

        public override bool IsInfringing()
        {
            return flankedOverturn != null && flankedOverturn.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                flankedOverturn.OnHigh -= OnOverturnDetected;
            base.Dispose();
        }
    }
}
