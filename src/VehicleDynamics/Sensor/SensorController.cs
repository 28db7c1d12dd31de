/*
 * Hosts the full set of serialized sensors for one vehicle and exposes their latest readings
 * through ISensorController properties. InjectDependencies or SetVehicle must run first.
 * SetVehicle hands each sensor either the Vehicle or its VehicleBase, plus the data bus and
 * vehicle service to the sensors that use them. Once that VehicleBase reports initialized, Update
 * samples the time, self-alignment, vibration and rotation sensors every frame, and FixedUpdate
 * samples the rest every physics step. The properties only read values the sensors last wrote, so
 * they hold their defaults until the first sample.
 */
using EdyCommonTools;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics.Sensor
{
    public class SensorController : BaseVehicleComponent, ISensorController, IVehicleReliant
    {
        [SerializeField] TimeMeter timeMeter;
        [SerializeField] Accelerometer accelerometer;
        [SerializeField] Speedometer speedometer;
        [SerializeField] Odometer odometer;
        [SerializeField] SelftAlignmentTorque selftAlignmentTorque;
        [SerializeField] Vibration vibration;
        [SerializeField] Rotation rotation;
        [SerializeField] Suspension suspension;
        [SerializeField] Temperature temperature;
        [SerializeField] BrakePressure brakePressure;
        [SerializeField] EngineIdle engineIdle;
        [SerializeField] BrakeInMovement brakeInMovement;

        VehicleBase _vehicleBase;
        [Inject] private IDataBusService databus;
        [Inject] private IVehicleService vehicleService;

        /// <summary>
        /// False until SetVehicle has stored a VehicleBase and that vehicle has finished its own
        /// initialization; both loops skip sampling until then.
        /// </summary>
        public bool IsReady { get => _vehicleBase != null && _vehicleBase.initialized; }

        /// <summary>
        /// Frame-rate sensors; the time meter advances by unscaled frame time.
        /// </summary>
        void Update()
        {
            if (!IsReady) return;

            timeMeter.Sample();
            selftAlignmentTorque.Sample();
            vibration.Sample();
            rotation.Sample();
        }
        /// <summary>
        /// Physics-rate sensors, sampled in step with the rigidbody simulation.
        /// </summary>
        private void FixedUpdate()
        {
            if (!IsReady) return;

            accelerometer.Sample();
            speedometer.Sample();
            odometer.Sample();
            suspension.Sample();
            temperature.Sample();
            brakePressure.Sample();
            engineIdle.Sample();
            brakeInMovement.Sample();
        }

        // ISENSOR 
        public VehicleBase Vehicle { get => _vehicleBase; }
        public float TimeInSeconds { get => timeMeter.time; }
        public float TimeInMinutes { get => timeMeter.timeInMinutes; }
        public string TimeInHhMm { get => timeMeter.timeHhMm; }
        public float SelfAligmentTorqueRaw { get => selftAlignmentTorque.rawSelfAlignment; }
        public float SelfAlignmentTorqueNormalized { get => selftAlignmentTorque.normalizedSelfAlignment; }
        public Vector3 LocalAcceleration { get => accelerometer.localAcceleration; }
        public Vector3 LocalAccelerationNormalized { get => accelerometer.LocalAccelerationNormalized; }
        public Vector3 LocalAccelerationForPlatform { get => accelerometer.localAccelerationForPlatform; }
        public float SpeedInKmPerHour { get => speedometer.speedKmPerHour; }
        public float SpeedNormalized { get => speedometer.speedNormalized; }
        public float MeanSpeedInKmPerHour { get => speedometer.meanSpeedKmPerHour; }
        public Vector3 LocalVelocityRawInMeterPerSeconds { get => speedometer.localVelocity; }
        public float DistanceRecorder { get => odometer.distanceRecorder; }
        public float DistanceTraveledInMeters { get => odometer.meters; }
        public float DistanceTraveledInKilometers { get => odometer.kilometers; }
        public float RpmNormalized { get => vibration.engineVibration.rpmNormalized; }
        public float EngineVibrationRaw { get => vibration.engineVibration.vibrationRaw; }
        public float EngineVibrationNormalized { get => vibration.engineVibration.vibrationNormalized; }
        public float EngineStartingVibrationNormalized { get => vibration.engineVibration.startVibrationNormalized; }
        public float EngineStallingVibrationNormalized { get => vibration.engineVibration.stallVibrationNormalized; }
        public float EngineStoppingVibrationNormalized { get => vibration.engineVibration.stopVibrationNormalized; }
        public float GroundVibrationNormalized { get => vibration.groundVibration.vibrationNormalized; }
        public float AbsVibrationNormalized { get => vibration.absVibration.vibrationNormalized; }
        public Vector3 RotationRaw { get => rotation.rotationRaw; }
        public Vector3 RotationNormalized { get => rotation.rotationNormalized; }
        public float SlopePercentage { get => rotation.slopePercentage; }
        public float SuspensionStability { get => suspension.stability; }
        public bool IsSuspensionStable { get => suspension.isStable; }
        public float EngineTemperature { get => temperature.engineTemperature; }
        public float OilTemperature { get => temperature.oilTemperature; }
        /// <summary>
        /// Oil temperature clamped to 14–20 maps inversely to 100/20 = 5 up to 100/14 ≈ 7.14, so
        /// pressure falls as temperature rises.
        /// </summary>
        public float OilPressure { get => 1f / Mathf.Clamp(temperature.oilTemperature, 14f, 20f) * 100f; }
        public float BrakePressure { get => brakePressure.brakePressure; }
        public bool EngineIdling { get => engineIdle.isIdling; }
        public bool EngineInertia { get => engineIdle.hasIntertia; }
        public bool BrakeInMovement { get => brakeInMovement.brakeInMov; }

        public override void InjectDependencies(IContainer container)
        {
            // Once a ready vehicle is bound, repeated injection keeps the current one instead of
            // rebinding.
            if (IsReady) return;
            var vehicle = container.GetVehicleComponent<Vehicle>();
            SetVehicle(vehicle);
        }

        /// <summary>
        /// Does not check IsReady, so a direct call rebinds every sensor to the given vehicle.
        /// </summary>
        public void SetVehicle(Vehicle vehicle)
        {
            _vehicleBase = vehicle.VehicleBase;
            timeMeter.SetVehicle(vehicle);
            accelerometer.SetVehiclePhysics(_vehicleBase);
            speedometer.SetVehiclePhysics(_vehicleBase);
            odometer.SetVehiclePhysics(_vehicleBase);
            selftAlignmentTorque.SetVehiclePhysics(_vehicleBase);
            vibration.SetVehiclePhysics(_vehicleBase);
            rotation.SetVehiclePhysics(_vehicleBase);
            suspension.SetVehiclePhysics(_vehicleBase);
            // Temperature and brake pressure receive the data bus field as injection has left it
            // at call time.
            temperature.SetDataBus(databus);
            temperature.SetVehiclePhysics(_vehicleBase);
            temperature.SetTempValues(vehicleService);
            brakePressure.SetDataBus(databus);
            brakePressure.SetVehiclePhysics(_vehicleBase);
            // Engine idle and brake-in-movement take the Vehicle wrapper rather than its
            // VehicleBase.
            engineIdle.SetVehicle(vehicle);
            brakeInMovement.SetVehicle(vehicle);

        }
    }
}
