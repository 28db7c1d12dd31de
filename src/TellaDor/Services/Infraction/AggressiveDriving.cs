/*
 * Raises an aggressive-driving infraction when the vehicle's weighted longitudinal plus lateral
 * acceleration goes above a discomfort threshold. Init optionally takes the threshold from
 * configuration, fetches the sensor from the main vehicle, and wires the signal edge's OnHigh to
 * FireInfractionEvent. Each frame Update scores the sensor reading and feeds the over-threshold
 * result into that edge. Nothing in Update runs until Init has set _initialized, and Dispose
 * detaches the handler again.
 */
using UnityEngine;
using Zenject;
using TellaDor.Configuration;
using VehicleDynamics.Sensor;

namespace TellaDor.Services.Infraction
{
    public class AggressiveDriving : InfractionMonobehaviour
    {
        /// <summary>
        /// Weights for the absolute normalized longitudinal and lateral acceleration; their
        /// weighted sum is compared against discomfortThreshold.
        /// </summary>
        [SerializeField]
        private float longAccCoeff = 21.0f;
        [SerializeField]
        private float latAccCoeff = 16.0f;
        [SerializeField]
        private float discomfortThreshold = 20.0f;

        private ISensorController sensor;

        /// <summary>
        /// Injected service
        /// </summary>
        [InjectAttribute]
        protected IConfiguration _configuration;
        private VehicleDynamics.IVehicleService vehicleService;
        private FilteredSignalEdge flankedAggressiveDriving;

        /// <summary>
        /// Injection method
        /// </summary>
        /// <param name="vehicleService">A service that manages the vehicles</param>
        [InjectAttribute]
        private void Inject(VehicleDynamics.IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            // When the configuration holds this key, its string value is parsed and replaces the
            // serialized threshold; float.Parse throws if the stored text is not a number.
            if (_configuration.TryGetValue("Configuration_Agressive_Driving_Threshold", out float value))
                discomfortThreshold = float.Parse(_configuration.GetValue("Configuration_Agressive_Driving_Threshold"));

            sensor = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
            flankedAggressiveDriving = new FilteredSignalEdge(0.1f, 0.1f);
            flankedAggressiveDriving.OnHigh += OnAggressiveDrivingDetected;
            _initialized = true;
        }

        private void OnAggressiveDrivingDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized)
                return;

            // Example: z = 0.5 and x = 0.6 give 21 × 0.5 + 16 × 0.6 = 10.5 + 9.6 = 20.1, above the
            // default 20, so raw is true; signs are dropped, so braking and accelerating score
            // alike.
            var accDiscomfortLong = longAccCoeff * Mathf.Abs(sensor.LocalAccelerationNormalized.z);
            var accDiscomfortLat = latAccCoeff * Mathf.Abs(sensor.LocalAccelerationNormalized.x);

            var accDiscomfort = accDiscomfortLong + accDiscomfortLat;
            var raw = accDiscomfort > discomfortThreshold;

            flankedAggressiveDriving.Update(raw);
        }

        public override bool IsInfringing()
        {
            // Returns false until Init has created the edge.
            if (flankedAggressiveDriving != null)
                return flankedAggressiveDriving.RawSignal;

            return false;
        }

        public override void Dispose()
        {
            // The edge exists only after Init, so unsubscribing is skipped otherwise.
            if (_initialized)
                flankedAggressiveDriving.OnHigh -= OnAggressiveDrivingDetected;

            base.Dispose();
        }
    }
}
