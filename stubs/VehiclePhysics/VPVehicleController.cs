// Stand-in for the vehicle physics package's VPVehicleController: a plain longitudinal model fed by data bus channel 0 that writes speed, rpm and gear to channel 1.
using System;
using UnityEngine;

namespace VehiclePhysics
{
    public class VPVehicleController : VehicleBase
    {
        [Serializable]
        public class Axle
        {
            public Brakes.BrakeCircuit brakeCircuit;
        }

        public Axle[] axles = { new Axle { brakeCircuit = Brakes.BrakeCircuit.Front }, new Axle { brakeCircuit = Brakes.BrakeCircuit.Rear } };
        public float maxSpeed = 50f;
        public float acceleration = 3f;
        public float deceleration = 8f;
        public float idleRpm = 800f;
        public float maxRpm = 6000f;
        public float maxSteerAngle = 35f;
        public float wheelbase = 2.6f;
        public float track = 1.6f;
        public float idleFuelRate = 0.3f;
        public float maxFuelRate = 6f;
        public Engine.Settings engine = new Engine.Settings();
        public Gearbox.Settings gearbox = new Gearbox.Settings();
        public SpeedControl.Settings speedControl = new SpeedControl.Settings();
        public Differential.Settings differential = new Differential.Settings();
        public Differential.Settings centerDifferential = new Differential.Settings();
        public Retarder.Settings retarder = new Retarder.Settings();

        private TireFriction[] wheelTireFriction = new TireFriction[0];
        private bool engineWorking = true;
        private float rpm;
        private readonly Gearbox m_gearbox = new Gearbox();
        private readonly Engine m_engine = new Engine();
        private float load;
        private int gear;

        public override int GetAxleCount() => axles.Length;

        public override object GetInternalObject(Type type) => type == typeof(Gearbox) ? m_gearbox : type == typeof(Engine) ? m_engine : null;

        protected override void OnInitialize()
        {
            m_gearbox.settings = gearbox;
            wheelState = new WheelState[axles.Length * 2];
            wheelTireFriction = new TireFriction[wheelState.Length];
            var wheelColliders = GetComponentsInChildren<VPWheelCollider>(true);
            for (int i = 0; i < wheelState.Length; i++)
                wheelState[i] = new WheelState { wheelCol = i < wheelColliders.Length ? wheelColliders[i] : null };
        }

        public void SetWheelTireFriction(int wheelIndex, TireFriction friction) => wheelTireFriction[wheelIndex] = friction;

        public TireFriction GetWheelTireFriction(int wheelIndex) => wheelTireFriction[wheelIndex];

        protected override void DoUpdateBlocks()
        {
            int[] input = data.Get(Channel.Input);
            float steer = Mathf.Clamp(input[InputData.Steer] / 10000f, -1f, 1f);
            float throttle = Mathf.Clamp01(input[InputData.Throttle] / 10000f);
            float brake = Mathf.Clamp01(Mathf.Max(input[InputData.Brake], input[InputData.Handbrake]) / 10000f);
            int key = input[InputData.Key];
            if (key > 0) engineWorking = true;
            else if (key < 0) engineWorking = false;
            if (m_engine.fuelFlowBlocked || m_engine.fuelRatio <= 0f) engineWorking = false;
            load = engineWorking ? throttle : 0f;

            UpdateGearbox(input);
            float direction = gear < 0 ? -1f : 1f;
            float drive = engineWorking ? throttle * acceleration * direction : 0f;
            float dt = Time.fixedDeltaTime;
            float braking = brake * deceleration * dt;
            float limit = speedControl.speedLimiter ? Mathf.Min(maxSpeed, speedControl.speedLimit) : maxSpeed;
            speed = Mathf.Clamp(speed + drive * dt, -limit, limit);
            speed = Mathf.Abs(speed) <= braking ? 0f : speed - Mathf.Sign(speed) * braking;
            rpm = engineWorking ? Mathf.Lerp(idleRpm, maxRpm, Mathf.Max(throttle, Mathf.Abs(speed) / maxSpeed)) : 0f;

            for (int i = 0; i < wheelState.Length; i++)
            {
                wheelState[i].steerAngle = i < 2 ? steer * maxSteerAngle : 0f;
                wheelState[i].angularVelocity = speed / 0.35f;
                wheelState[i].grounded = true;
                wheelState[i].suspensionCompression = 0.5f;
                wheelState[i].normalizedLoad = 1f;
                float z = axles.Length > 1 ? wheelbase * (0.5f - (float)(i / 2) / (axles.Length - 1)) : 0f;
                wheelState[i].hit.point = transform.TransformPoint(new Vector3(i % 2 == 0 ? -track / 2f : track / 2f, -wheelRadius, z));
            }
            transform.position += transform.forward * speed * dt;
        }

        /// <summary>
        /// Manual: the requested gear, or a ±1 shift request (consumed). Automatic: the selector
        /// mode (M takes the shift requests, D is first gear, R reverse, P and N neutral).
        /// </summary>
        private void UpdateGearbox(int[] input)
        {
            var settings = m_gearbox.settings;
            int shift = Math.Sign(input[InputData.GearShift]);
            input[InputData.GearShift] = 0;
            var mode = (Gearbox.AutomaticGear)input[InputData.AutomaticGear];
            if (settings.type == Gearbox.Type.Manual)
            {
                if (shift != 0) input[InputData.ManualGear] = Mathf.Clamp(gear + shift, -settings.reverseGearRatios.Length, settings.forwardGearRatios.Length);
                gear = input[InputData.ManualGear];
            }
            else if (mode == Gearbox.AutomaticGear.M) gear = Mathf.Clamp(Math.Max(gear, 1) + shift, 1, settings.forwardGearRatios.Length);
            else gear = mode == Gearbox.AutomaticGear.D ? 1 : mode == Gearbox.AutomaticGear.R ? -1 : 0;
            data.Set(Channel.Vehicle, VehicleData.GearboxMode, (int)mode);
        }

        protected override void DoUpdateData()
        {
            int[] output = data.Get(Channel.Vehicle);
            output[VehicleData.Speed] = (int)(speed * 1000f);
            output[VehicleData.EngineRpm] = (int)(rpm * 1000f);
            output[VehicleData.EngineWorking] = engineWorking ? 1 : 0;
            output[VehicleData.EngineLoad] = (int)(load * 1000f);
            output[VehicleData.EngineFuelRate] = engineWorking ? (int)(Mathf.Lerp(idleFuelRate, maxFuelRate, load) * 1000f) : 0;
            output[VehicleData.GearboxGear] = gear;
        }
    }
}
