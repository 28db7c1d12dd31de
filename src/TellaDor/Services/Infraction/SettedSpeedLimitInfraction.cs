/*
 * Flags driving above a speed limit taken from the vehicle's static info. Init only subscribes to
 * vehicle readiness. OnVehicleReady then resolves the limit, creates the edge object and enables
 * Update. Each frame, Update compares the absolute speed in km/h with the limit and passes the
 * result to the edge object, whose OnHigh handler fires the infraction.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class SettedSpeedLimitInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// The inspector value is overwritten in OnVehicleReady before any check uses it.
        /// </summary>
        [SerializeField] private int speedLimit;

        IVehicleService vehicleService;
        IVehicleRigidbody vehicleRigidbody;

        FilteredSignalEdge flankedSettedSpeedLimit;

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            // Update stays off until OnVehicleReady, not Init, has set up the rigidbody and limit.
            enabled = false;
            this.vehicleService = vehicleService;
        }
        
        public override void Init()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;

            IStaticInfo staticInfo = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IStaticInfo>();

            // A nonzero per-vehicle limit wins; a zero limit or a missing component falls back to
            // the serialized motor setting, so a limit of 0 with a setting of 60 gives 60.
            if (staticInfo != null && staticInfo.MaxSpeedInfractionLimit != 0)
                speedLimit = staticInfo.MaxSpeedInfractionLimit;
            else
                speedLimit = vehicleService.StaticInfo.MotorVehicle.SerializedSettings.SpeedLimit;
                
            flankedSettedSpeedLimit = new FilteredSignalEdge(0.1f, 0.1f);
            flankedSettedSpeedLimit.OnHigh += OnSettedSpeedLimitDetected;
            enabled = true;
            _initialized = true;
        }

        private void OnSettedSpeedLimitDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;

            // Strictly greater: with a limit of 60, 60.0 km/h passes and 60.1 is flagged;
            // reversing counts by magnitude.
            bool overSpeedLimit = Mathf.Abs(vehicleRigidbody.SpeedInKilometersPerHour()) > speedLimit;

            flankedSettedSpeedLimit.Update(overSpeedLimit);
        }

        public override bool IsInfringing()
        {
            return flankedSettedSpeedLimit != null && flankedSettedSpeedLimit.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                flankedSettedSpeedLimit.OnHigh -= OnSettedSpeedLimitDetected;
            base.Dispose();
        }
    }
}
