// Stand-in for the vehicle physics package's VPVehicleController: a plain longitudinal and yaw model fed by data bus channel 0 (and the simulator's ignition on channel 3) that writes speed, rpm, gear and engine state to channel 1; each wheel finds its ground below it.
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
        public float retarderDeceleration = 3f;
        public float rollingDeceleration = 0.2f;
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
        public Differential.Settings centerDifferential = new Differential.Settings { gearRatio = 1f };
        public Retarder.Settings retarder = new Retarder.Settings();

        private bool engineWorking;
        private int ignition;
        private int inputKey;
        private float rpm;
        private readonly Gearbox m_gearbox = new Gearbox();
        private readonly Engine m_engine = new Engine();
        private readonly Retarder m_retarder = new Retarder();
        private float load;
        private int gear;
        private Gearbox.AutomaticGear mode = Gearbox.AutomaticGear.P;
        private GroundMaterialManagerBase groundMaterialManager;
        private float lastSpeed;

        /// <summary>
        /// How far below its centre a wheel reaches for the ground: its radius and the suspension's travel.
        /// </summary>
        private const float SuspensionTravel = 0.3f;

        public override int GetAxleCount() => axles.Length;

        public override object GetInternalObject(Type type) => type == typeof(Gearbox) ? m_gearbox : type == typeof(Engine) ? m_engine : type == typeof(Retarder) ? m_retarder : null;

        /// <summary>
        /// An automatic gearbox starts in P (the selector input says so too), the engine stopped.
        /// </summary>
        protected override void OnInitialize()
        {
            m_gearbox.settings = gearbox;
            m_engine.settings = engine;
            m_retarder.settings = retarder;
            wheelState = new WheelState[axles.Length * 2];
            var wheelColliders = GetComponentsInChildren<VPWheelCollider>(true);
            for (int i = 0; i < wheelState.Length; i++)
                wheelState[i] = new WheelState { wheelCol = i < wheelColliders.Length ? wheelColliders[i] : null };
            data.Set(Channel.Input, InputData.AutomaticGear, (int)mode);
        }

        /// <summary>
        /// The tyres' friction goes to the package's solver, which the stand-in has not.
        /// </summary>
        public void SetWheelTireFriction(int wheelIndex, TireFriction friction) { }

        /// <summary>
        /// The engine starts when the key turns to start (ignition or input key 4, Ignite, or input key 1) with
        /// the fuel flowing, and stops when it turns to off (ignition or input key 0, or input key -1) or without
        /// fuel (a blocked fuel flow only keeps it from starting), or stalls (below). It drives only
        /// in a gear:
        /// P and N give no drive and P holds the vehicle. The clutch pedal takes the drive away,
        /// the centre differential's ratio multiplies the drive and divides the top speed, the
        /// retarder's level brakes it, cruise control opens the throttle up to its speed; it rolls
        /// to a stop without drive. The steering turns the body about the rear axle.
        /// </summary>
        protected override void DoUpdateBlocks()
        {
            int[] input = data.Get(Channel.Input);
            float steer = Mathf.Clamp(input[InputData.Steer] / 10000f, -1f, 1f);
            float throttle = Mathf.Clamp01(input[InputData.Throttle] / 10000f);
            float brake = Mathf.Clamp01(Mathf.Max(input[InputData.Brake], input[InputData.Handbrake]) / 10000f);
            float clutch = Mathf.Clamp01(input[InputData.Clutch] / 10000f);
            UpdateIgnition(input[InputData.Key], data.Get(Channel.Simulation, Simulation.IGNITION));
            if (m_engine.fuelRatio <= 0f) engineWorking = false;

            UpdateGearbox(input, brake);
            float dt = Time.fixedDeltaTime;
            float ratio = Mathf.Max(centerDifferential.gearRatio, 0.1f);
            if (speedControl.cruiseControl && gear > 0) throttle = Mathf.Max(throttle, Mathf.Clamp01((speedControl.cruiseSpeed - speed) * 0.5f));
            load = engineWorking ? throttle : 0f;
            m_engine.ignitionInput = engineWorking ? 1 : 0;
            m_engine.throttleInput = load;

            float direction = gear < 0 ? -1f : gear > 0 ? 1f : 0f;
            float drive = engineWorking ? throttle * acceleration * direction * ratio * (1f - clutch) : 0f;
            float retard = retarder.levels > 0 ? Mathf.Clamp01(input[InputData.FastRetarder] / (float)retarder.levels) * retarderDeceleration : 0f;
            if (mode == Gearbox.AutomaticGear.P && gearbox.type == Gearbox.Type.Automatic) brake = 1f;
            float braking = (brake * deceleration + retard + (drive == 0f ? rollingDeceleration : 0f)) * dt;
            float limit = maxSpeed / ratio;
            if (speedControl.speedLimiter) limit = Mathf.Min(limit, speedControl.speedLimit);
            speed = Mathf.Clamp(speed + drive * dt, -limit, limit);
            speed = Mathf.Abs(speed) <= braking ? 0f : speed - Mathf.Sign(speed) * braking;
            // An engine that can stall stalls when, in gear with the clutch engaged and at idle (no
            // throttle), the rpm that the wheels give it (its maximum at the top speed) falls below
            // its stall rpm.
            if (engineWorking && engine.canStall && gear != 0 && clutch < 0.5f && throttle == 0f && maxRpm * Mathf.Abs(speed) / limit < engine.stallRpm)
            {
                engineWorking = false;
                m_engine.stalled = true;
            }
            rpm = engineWorking ? Mathf.Lerp(idleRpm, maxRpm, Mathf.Max(throttle, gear != 0 ? Mathf.Abs(speed) / limit : 0f)) : 0f;

            float yawRate = speed * Mathf.Tan(steer * maxSteerAngle * Mathf.Deg2Rad) / wheelbase;
            float asked = new Vector2((speed - lastSpeed) / dt, speed * yawRate).magnitude;
            lastSpeed = speed;
            int groundLayers = GroundLayers();
            if (groundMaterialManager == null) groundMaterialManager = FindObjectOfType<GroundMaterialManagerBase>();
            for (int i = 0; i < wheelState.Length; i++)
            {
                wheelState[i].steerAngle = i < 2 ? steer * maxSteerAngle : 0f;
                wheelState[i].angularVelocity = speed / 0.35f;
                wheelState[i].normalizedLoad = 1f;
                float x = i % 2 == 0 ? -track / 2f : track / 2f;
                float z = axles.Length > 1 ? wheelbase * (0.5f - (float)(i / 2) / (axles.Length - 1)) : 0f;
                UpdateGround(wheelState[i], transform.TransformPoint(new Vector3(x, wheelRadius, z)), groundLayers);
                if (!wheelState[i].grounded) wheelState[i].hit.point = transform.TransformPoint(new Vector3(x, -wheelRadius, z));
                // The tyre slides, at the vehicle's speed, when the acceleration asked of it (along
                // and across) is more than its ground's grip holds.
                float grip = wheelState[i].groundMaterial != null ? wheelState[i].groundMaterial.grip : 1f;
                wheelState[i].combinedTireSlip = wheelState[i].grounded && asked > grip * -Physics.gravity.y ? Mathf.Abs(speed) : 0f;
            }
            float yaw = yawRate * Mathf.Rad2Deg * dt;
            transform.rotation = transform.rotation * Quaternion.Euler(0f, yaw, 0f);
            transform.position += transform.forward * speed * dt;
        }

        /// <summary>
        /// The wheel touches the nearest solid collider within its reach straight below its centre
        /// (not the vehicle's own, nor a deformable surface on the water layer): its contact, its
        /// physic material and the ground material that the scene's ground material manager gives
        /// it. Off the ground it has neither.
        /// </summary>
        private void UpdateGround(WheelState wheel, Vector3 centre, int groundLayers)
        {
            wheel.grounded = Physics.Raycast(centre, -transform.up, out RaycastHit ground, wheelRadius + SuspensionTravel, groundLayers, QueryTriggerInteraction.Ignore);
            if (!wheel.grounded)
            {
                wheel.suspensionCompression = 0f;
                wheel.hit.collider = null;
                wheel.lastGroundHit = default;
                wheel.groundMaterial = null;
                return;
            }
            wheel.suspensionCompression = 0.5f;
            wheel.hit.point = ground.point;
            wheel.hit.normal = ground.normal;
            wheel.hit.collider = ground.collider;
            var groundHit = new GroundMaterialHit { physicMaterial = ground.collider.sharedMaterial };
            if (groundMaterialManager != null && wheel.groundMaterial != null) groundMaterialManager.GetGroundMaterialCached(this, groundHit, ref wheel.lastGroundHit, ref wheel.groundMaterial);
            else
            {
                wheel.lastGroundHit = groundHit;
                wheel.groundMaterial = groundMaterialManager != null ? groundMaterialManager.GetGroundMaterial(this, groundHit) : null;
            }
        }

        private int GroundLayers()
        {
            int own = 0;
            foreach (var collider in GetComponentsInChildren<Collider>())
                if (!collider.isTrigger) own |= 1 << collider.gameObject.layer;
            return Physics.DefaultRaycastLayers & ~own & ~(1 << LayerMask.NameToLayer("Water"));
        }

        /// <summary>
        /// The key's changes start and stop the engine: the simulator's ignition and the input key
        /// start it on Ignite (4; the input key also on the package's start, 1) and stop it on Off (0;
        /// the input key also below it); Drive leaves it as it is.
        /// </summary>
        private void UpdateIgnition(int key, int simulationIgnition)
        {
            const int off = 0, ignite = 4;
            if (simulationIgnition != ignition)
            {
                ignition = simulationIgnition;
                if (ignition == ignite) SetEngine(true);
                else if (ignition == off) SetEngine(false);
            }
            if (key != inputKey)
            {
                inputKey = key;
                if (key == ignite || key == 1) SetEngine(true);
                else if (key <= off) SetEngine(false);
            }
        }

        private void SetEngine(bool on)
        {
            m_engine.stalled = false;
            engineWorking = on && (engineWorking || !m_engine.fuelFlowBlocked && m_engine.fuelRatio > 0f);
        }

        /// <summary>
        /// Manual: the requested gear, or a ±1 shift request (consumed). Automatic: the selector
        /// mode, where P is taken only stopped with the brakes on if the settings ask so; M takes
        /// the shift requests, D shifts up with the speed, R is reverse, P and N neutral.
        /// </summary>
        private void UpdateGearbox(int[] input, float brake)
        {
            var settings = m_gearbox.settings;
            int shift = Math.Sign(input[InputData.GearShift]);
            input[InputData.GearShift] = 0;
            var requested = (Gearbox.AutomaticGear)input[InputData.AutomaticGear];
            if (requested != Gearbox.AutomaticGear.P || !settings.parkRequiresStopAndBrakes || (Mathf.Abs(speed) < 0.1f && brake > 0f))
                mode = requested;
            int forwardGears = settings.forwardGearRatios.Length;
            if (settings.type == Gearbox.Type.Manual)
            {
                if (shift != 0) input[InputData.ManualGear] = Mathf.Clamp(gear + shift, -settings.reverseGearRatios.Length, forwardGears);
                gear = input[InputData.ManualGear];
            }
            else if (mode == Gearbox.AutomaticGear.M) gear = Mathf.Clamp(Math.Max(gear, 1) + shift, 1, forwardGears);
            else if (mode == Gearbox.AutomaticGear.D) gear = Mathf.Clamp(1 + (int)(Mathf.Abs(speed) * forwardGears / maxSpeed), 1, forwardGears);
            else gear = mode == Gearbox.AutomaticGear.R ? -1 : 0;
            data.Set(Channel.Vehicle, VehicleData.GearboxMode, (int)mode);
        }

        protected override void DoUpdateData()
        {
            int[] output = data.Get(Channel.Vehicle);
            output[VehicleData.Speed] = (int)(speed * 1000f);
            output[VehicleData.EngineRpm] = (int)(rpm * 1000f);
            output[VehicleData.EngineWorking] = engineWorking ? 1 : 0;
            output[VehicleData.EngineStalled] = m_engine.sensorStalled ? 1 : 0;
            output[VehicleData.EngineLoad] = (int)(load * 1000f);
            output[VehicleData.EngineFuelRate] = engineWorking ? (int)(Mathf.Lerp(idleFuelRate, maxFuelRate, load) * 1000f) : 0;
            output[VehicleData.GearboxGear] = gear;

            int[] extended = data.Get(Channel.Extended);
            float torque = m_engine.CalculateTorque(rpm, load);
            extended[Extended.Starter] = data.Get(Channel.Input, InputData.Key) == 1 ? 1 : 0;
            extended[Extended.EngRpm] = output[VehicleData.EngineRpm];
            extended[Extended.EngPwr] = (int)(torque * rpm * Mathf.PI / 30f);
            extended[Extended.EngTrq] = (int)(torque * 1000f);
            extended[Extended.Gear] = gear;
            extended[Extended.TransRpm] = gear != 0 ? output[VehicleData.EngineRpm] : 0;
        }
    }
}
