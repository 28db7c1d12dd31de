/*
 * Turns a PowerTrain model into wheel motion on AGX traction constraints. InjectDependencies
 * fetches the gearbox, ignition controller and clutch, and hooks ignition changes into the
 * powerTrain ignition flags. Initialize prepares each traction constraint's primary
 * TargetSpeedController. Every OnUpdate feeds clutch, throttle and gear into powerTrain and runs
 * its update. It then sets each controller's target speed and force range from the output torque
 * and the rabbit/turtle speed cap, and writes the averaged wheel speed back as OutputRpm. The
 * engine, throttle and rabbit/turtle interface members mostly forward to powerTrain or to fields
 * of this class.
 */
using System;
using System.Collections.Generic;
using AGXUnity;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using Constraint = AGXUnity.Constraint;

namespace VehicleDynamics.Input
{
    [Serializable]
    public partial class PowerTrainAGX : AlgoryxBaseVehicleComponent, IAGXSimplePowrTrainManager, IEngineExtended, IEngine, IComponent, IThrotle, IRabbitTurtleControlPrioritized, IRabbitTurtleControl, IStaticInfo
    {
        #region Configuration parameters
        /// <summary>
        /// Max vehicle speed in km/h
        /// </summary>
        [SerializeField]
        [Tooltip("Max vehicle speed in km/h")]
        [Header("Configuration")]
        [UnityEngine.Serialization.FormerlySerializedAs("maxVehicleSpeed")]
        private float maxVehicleSpeed = 19;


        /// <summary>
        /// Turtle speed in km/h
        /// </summary>
        [Tooltip("Turtle speed in km/h")] 
        public float maxVehicleTurtleSpeed = 6;

        /// <summary>
        /// Wheel speed cap in rad/s, recomputed each OnUpdate from the km/h limit of the current
        /// mode: 19 km/h / 3.6 = 5.28 m/s, / 0.35 m = 15.08 rad/s.
        /// </summary>
        private float maxWheelRotationRads = 0;
        /// <summary>
        /// Throttle applied when not pushing the throttle pedal
        /// </summary>
        [Tooltip("Throttle applied when not pushing the throttle pedal")] 
        public float IdleThrottle = 0.2f;

        /// <summary>
        /// Driving wheels radius in m.
        /// </summary>
        [Tooltip("Driving wheels radius in m.")] 
        public float wheelRadius = 0.35f;

        /// <summary>
        /// Serialized engine model; most interface members here read or write it.
        /// </summary>
        [SerializeField]
        private PowerTrain powerTrain;
        #endregion

        #region Vehicle Inputs
        /// <summary>
        /// Raw pedal value from 0 to 1, also set through NormalizedThrotle; OnUpdate maps it up
        /// from IdleThrottle before use.
        /// </summary>
        [Header("Inputs")] [Range(0,1)]
        public float Throttle;
        [Range(0,1)]
        public float ClutchEngaged;
        #endregion
       
        public int isEngaged => powerTrain.isEngaged;
        public float outputRpm => powerTrain.OutputRpm;
        private IGearbox _gearBox;
        /// <summary>
        /// Effective rabbit/turtle mode; OnUpdate uses it to pick the speed limit.
        /// </summary>
        private RabbitTurtleControl.Mode mode;
        

        /// <summary>
        /// Every entry needs a primary TargetSpeedController; OnUpdate gives all entries the same
        /// speed and force range and averages their speeds.
        /// </summary>
        public List<Constraint> TractionAxis;     

        /// Storage variable to avoid generating garbage
        private AGXUnity.RangeReal TorqueRange;
        public float MaxFuelConsumption = 5.0f;
        
        private IIgnitionController _ignitionController;
        private IFuelTank _fuelTank;
        private IgnitionState _lastIgnitionState;
        private IClutch _clutchSystem;
     
        /// Storage variable to avoid generating garbage
        private agx.RangeReal torqueRange = new agx.RangeReal(0.0);

        /// Storage variable to avoid generating garbage
        private agx.RangeReal torqueInternalLoss = new agx.RangeReal(0.0);

        #region ISimplePwoerTrainManager Interface Members
        public float MaxSpeed { get => maxVehicleSpeed; set => maxVehicleSpeed = value; }
        public Vector3 MaxAccelerationInfractionThreshold => _AccThresholdLimit;
        public int MaxSpeedInfractionLimit => _infractionSpeedLimit;
        [Header("Static Info")]
        [SerializeField]
        private int _infractionSpeedLimit;

        [SerializeField]
        private float _selfAlignmentFactor = 1;

        public float SelfAlignmentTorqueFactor { get => _selfAlignmentFactor; set => _selfAlignmentFactor = value; }


        [SerializeField] 
        private float _accelerationMSFactor = 1;

        public float AccelerationMSFactor { get => _accelerationMSFactor; set => _accelerationMSFactor = value; }

        private bool _automaticRTMode = false;
        /// <summary>
        /// Turtle requests from each source: index 0 from automatic calls and index 1 from manual
        /// calls of SetMode(newMode, automatic).
        /// </summary>
        private bool[] _rabbitTurtleStates = new bool[2];

        public override void InjectDependencies(IContainer container)
        {
            // The gearbox may be missing; OnUpdate then leaves powerTrain.gear unchanged.
            _gearBox = container.GetVehicleComponent<IGearbox>();

            _ignitionController = container.GetVehicleComponent<IIgnitionController>();
            // Ignition changes reach powerTrain only after this subscription is made.
            _ignitionController.OnStatusChanged += OnIgnitionKeyStatusChange;

            _clutchSystem = container.GetVehicleComponent<IClutch>();
        }

        /// <summary>
        /// While running, any state other than Ignite clears IgnitionCmd and Off also clears
        /// IgnitionEnabled; while stopped, Accessory or On sets IgnitionEnabled and Ignite or On
        /// sets IgnitionCmd, so On sets both and Ignite alone sets only the command.
        /// </summary>
        private void OnIgnitionKeyStatusChange(IgnitionState newState)
        {
            if (powerTrain.IsRunning)
            {
                if (newState != IgnitionState.Ignite)
                    powerTrain.IgnitionCmd = false;
                if (newState == IgnitionState.Off)
                    powerTrain.IgnitionEnabled = false;
            }
            else
            {
                if (newState == IgnitionState.Accessory || newState == IgnitionState.On)
                    powerTrain.IgnitionEnabled = true;
                if (newState == IgnitionState.Ignite || newState == IgnitionState.On)
                    powerTrain.IgnitionCmd = true;
            }
        }
        #endregion

        public override void OnUpdate()
        {
            // Requires InjectDependencies to have run, since the clutch comes from the clutch
            // system on every update.
            powerTrain.ClutchEngaged = _clutchSystem.NormalizedClutch;

            // To have a response behavior like when a real throttle pedal is used, the input value
            // is used as a linear interpolator between idle throttle percent and 1.
            float proportionalThrottle = Mathf.Lerp(IdleThrottle, 1f, Throttle);
            // Example: IdleThrottle 0.2 with Throttle 0.5 gives 0.6; a released pedal still gives
            // 0.2.
            powerTrain.Throttle = proportionalThrottle;

            // The current gear is sent to all wheels to enable or disable traction force and brakes.
            if (_gearBox != null)
                powerTrain.gear = _gearBox.Gear() + _gearBox.ReverseGearCount;

            // powerTrain updates only after clutch, throttle and gear are set, so its OutputTorque
            // reflects this frame; the gear is the gearbox gear plus ReverseGearCount, e.g. gear 2
            // with one reverse gear gives 3.
            powerTrain.OnUpdate();

            // Any other mode value keeps the previous cap; turtle at 6 km/h gives 4.76 rad/s.
            switch (mode)
            {
                case RabbitTurtleControl.Mode.Rabbit:
                    maxWheelRotationRads = (maxVehicleSpeed / 3.6F) / wheelRadius;
                    break;
                case RabbitTurtleControl.Mode.Turtle:
                    maxWheelRotationRads = (maxVehicleTurtleSpeed / 3.6F) / wheelRadius;
                    break;
            }

            // The force range points the same way as the torque and is reduced by the internal
            // loss: 500 with a loss of 50 gives [0, 450], and -300 gives [-250, 0].
            if (powerTrain.OutputTorque < 0)
            {
                torqueRange.setLower(powerTrain.OutputTorque + powerTrain.internalLossTorque);
                torqueRange.setUpper(0);
            }
            else
            {
                torqueRange.setLower(0);
                torqueRange.setUpper(powerTrain.OutputTorque - powerTrain.internalLossTorque);
            }

            // Symmetric range of plus or minus the loss, used when the torque cannot overcome that
            // loss.
            torqueInternalLoss.setLower(-powerTrain.internalLossTorque);
            torqueInternalLoss.setUpper(powerTrain.internalLossTorque);

            // Only torque larger than the loss drives the wheels, with target speed sign × cap ×
            // throttle, e.g. 15.08 rad/s × 0.6 = 9.05 rad/s forward; otherwise the target speed is
            // 0 and the force is limited to the loss, so the wheels are held back by at most that
            // torque.
            if (Mathf.Abs(powerTrain.OutputTorque) > powerTrain.internalLossTorque)
            {
                for (int i = 0; i < TractionAxis.Count; i++)
                {
                    TractionAxis[i].GetController<AGXUnity.TargetSpeedController>(Constraint.ControllerType.Primary).Speed =
                        Mathf.Sign(powerTrain.OutputTorque) * maxWheelRotationRads * proportionalThrottle;
                }

                for (int i = 0; i < TractionAxis.Count; i++)
                {
                    TractionAxis[i].GetController<AGXUnity.TargetSpeedController>(Constraint.ControllerType.Primary).Native.setForceRange(torqueRange);
                }
                

            }
            else
            {
                for (int i = 0; i < TractionAxis.Count; i++)
                {
                    TractionAxis[i].GetController<AGXUnity.TargetSpeedController>(Constraint.ControllerType.Primary).Speed = 0;
                    TractionAxis[i].GetController<AGXUnity.TargetSpeedController>(Constraint.ControllerType.Primary).Native.setForceRange(torqueInternalLoss);
                }                
            }

            float averageWheelRotationRads = 0.0f;
            for (int i = 0; i < TractionAxis.Count; i++)
            {
                averageWheelRotationRads += TractionAxis[i].GetCurrentSpeed(Constraint.ControllerType.Primary);
            }
            // Mean speed over all traction constraints, rounded to four decimals.
            averageWheelRotationRads = (float)Math.Round(averageWheelRotationRads / TractionAxis.Count, 4);


            // Converts rad/s to whole rpm, rounding down: 9.05 × 60 / 2π ≈ 86.4, stored as 86.
            // Because this is written after powerTrain.OnUpdate, the model still holds the
            // previous frame's value during that call.
            powerTrain.OutputRpm = Mathf.Floor(averageWheelRotationRads * 60 / (2 * Mathf.PI));
        }

        protected override bool Initialize()
        {
            // All constraints are initialized first so that their native controllers exist before
            // they are configured.
            for (int i = 0; i < TractionAxis.Count; i++)
            {
                TractionAxis[i].GetInitialized<Constraint>();
            }
            for (int i = 0; i < TractionAxis.Count; i++)
            {
                // With lock at zero speed turned off, a zero target speed is handled like any
                // other target, within its force range.
                TractionAxis[i].GetController<AGXUnity.TargetSpeedController>(Constraint.ControllerType.Primary).LockAtZeroSpeed = false;
                TractionAxis[i].GetController<AGXUnity.TargetSpeedController>(Constraint.ControllerType.Primary).Enable = true;
            }

            BlockFuelFlow(false);

            return base.Initialize();
        }

        #region IThrotle Interface

        public float NormalizedThrotle { get => Throttle; set => Throttle = value; }

        #endregion

        #region IRabbitTurtleControl Interface

        public RabbitTurtleControl.Mode CurrentMode
        {
            get
            {
                return mode;
            }
        }

        /// <summary>
        /// The effective mode is Turtle if either source asks for Turtle, e.g. automatic Turtle
        /// with manual Rabbit gives Turtle; Rabbit needs both slots clear.
        /// </summary>
        public void SetMode(RabbitTurtleControl.Mode newMode, bool automatic)
        {
            if (automatic)
            {
                _rabbitTurtleStates[0] = newMode == RabbitTurtleControl.Mode.Turtle;
            }
            else
            {
                _rabbitTurtleStates[1] = newMode == RabbitTurtleControl.Mode.Turtle;
            }

            if (_rabbitTurtleStates[0])
            {
                mode = RabbitTurtleControl.Mode.Turtle;
            }
            else
                mode = !_rabbitTurtleStates[1] ? RabbitTurtleControl.Mode.Rabbit : RabbitTurtleControl.Mode.Turtle;
        }

        /// <summary>
        /// Sets the mode directly without touching the per-source slots; the next two-argument call
        /// recomputes the mode from those slots.
        /// </summary>
        public void SetMode(RabbitTurtleControl.Mode newMode)
        {
            mode = newMode;
        }
        #endregion

        #region IEngine interface
        /// <summary>
        /// Fuel rate from the model scaled by its FuelRatio, e.g. a rate of 2 with a ratio of 0.5
        /// gives 1.
        /// </summary>
        public float GetEngineFuelRate()
        {
            return powerTrain.getFuelRate() * powerTrain.FuelRatio;
        }

        public void BlockFuelFlow(bool isBlocked)
        {
            powerTrain.BlockFuelFlow(isBlocked);
        }

        public void SetFuelRatio(float ratio)
        {
            powerTrain.SetFuelRatio(ratio);
        }
        public float Rpm()
        {
            return powerTrain.EngineRpm;
        }
        #endregion
        #region IEngineExtended 

        public float NormalizedEngineVibration => powerTrain.normalizedVibration;
        public float engineTemperature => powerTrain.engineTemperature;
        public float refrigerantTemperature => powerTrain.refrigerantTemperature;

        public bool PowerTrainEnabled
        {
            get
            {
                return powerTrain.PowerTrainEnabled;
            }
            set
            {
                powerTrain.PowerTrainEnabled = value;
            }
        }
        #endregion

        #region DepricatedInterface
        public float IdleRpm => powerTrain.IdleRPM;

        public float MinRpm => powerTrain.IdleRPM;

        public float MaxRpm => powerTrain.MaxRPM;

        public float Torque()
        {
            return powerTrain.EngineTorque;
        }

        /// <summary>
        /// Fixed value: no power figure is reported.
        /// </summary>
        public float Power()
        {
            return 0;
        }

        public bool IsStalled()
        {
            return false;
        }

        /// <summary>
        /// Gets enabled states in the IEngine interface, instead of being
        /// equivalent to Enabled it gets what IEngine thinks is enabled.
        /// </summary>
        /// <returns>True if the engine is currently "on".</returns>
        public bool IsWorking()
        {
            return powerTrain.IsRunning;
        }

        /// <summary>
        /// This is usually required when using a manual transmission, the engine keeps track of this
        /// but we are not actually using the engine load simulation so everything like this is ignored.
        /// </summary>
        /// <returns></returns>
        public float EngineLoad()
        {
            return 0;
        }

        /// <summary>
        /// This is unimplemented, see comments in !SimpleEngine for how to implement this
        /// if necessary.
        /// </summary>
        public bool CanStall { get; set; }
        #endregion
    }
}
