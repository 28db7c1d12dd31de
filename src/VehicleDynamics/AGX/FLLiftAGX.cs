/*
 * Drives a simulated forklift mast on AGX constraints. Each update reads the engine state from the
 * power train and estimates the load mass from the force on the lift constraint. It then either
 * locks the lift, tilt, side and shift axes in place or turns the normalized speed commands into
 * target speeds for them. Each axis switches between a target-speed controller that moves it and a
 * lock controller that holds it at a position. Init must run before OnUpdate, because it fetches
 * the controllers, fork locks, column arms and mass filter that the update uses. After a spawn, a
 * coroutine drives the axes to position zero for a second, and the per-frame control is suspended
 * meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AGXUnity;
using UnityEngine;
using UnityEngine.Assertions;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using Random=UnityEngine.Random;
using Object=System.Object;
using OdinInspector=Sirenix.OdinInspector;

namespace VehicleDynamics.AGX
{
    public class FLLiftAGX : BaseVehicleComponent, ILifterAGX
    {
        /// <summary>
        /// Top lift speed. NormalizedLifterSpeedCmd and HydraulicEffectiveness scale it, so a
        /// command of 0.5 at effectiveness 1 gives a target of 0.5 * 0.3 = 0.15.
        /// </summary>
        [Header("Configuration")] [SerializeField]
        private float speedLift = 0.3f;

        [SerializeField] private float speedSide = 0.2f;
        [SerializeField] private float speedShift = 0.2f;
        [SerializeField] private float speedTilt = 0.2f;
        /// <summary>
        /// Margins before a range limit at which motion toward that limit stops. The meter margin
        /// applies to lift, side and shift; the degree margin is converted to radians for tilt.
        /// </summary>
        [SerializeField] private float endOfRunThresholdMeters = 0.005f;
        [SerializeField] private float endOfRunThresholdDegrees = 1.0f;
        /// <summary>
        /// OnUpdate puts the power train in turtle mode when the lift is at or above this height,
        /// and in rabbit mode below it.
        /// </summary>
        [SerializeField] private float _minMastHeight;
        
        /// <summary>
        /// Fork separations chosen by index through SetForkSeparation; each fork is placed at half
        /// the chosen value.
        /// </summary>
        public List<float> forkSeparationPositions;
        /// <summary>
        /// Init only fetches controllers for the constraints that are set. The update and lock
        /// methods treat the shift constraint as optional.
        /// </summary>
        public Constraint cons_lift;
        public Constraint cons_tilt;
        public Constraint cons_side;
        public Constraint cons_shift;
        public Constraint cons_left_fork;
        public Constraint cons_right_fork;
        
        public event ForkCollision OnForkCollision;
        public event ForkTouchingGround OnForkTouchingGround;
        public event ForkUp OnForkIsNotTouchingGround;

        /// <summary>
        /// Per-axis controllers taken from the constraints in Init. Speed controllers move an axis,
        /// lock controllers hold it at a position, and range controllers give the limits for the
        /// end-of-run checks.
        /// </summary>
        TargetSpeedController liftSpeedController, tiltSpeedController, sideSpeedController, shiftSpeedController;
        LockController liftLockController, tiltLockController, sideLockController, shiftLockController, leftForkLockController, rightForkLockController;
        RangeController liftRangeController, tiltRangeController, sideRangeController, shiftRangeController;
        /// <summary>
        /// True while the matching axis is being driven by a command; each Lock method clears its
        /// own flag.
        /// </summary>
        bool lifterActive = false, siderActive =false, shifterActive = false, tilterActive = false;

        private float _initialTiltAngle = 0;
        private PowerTrainAGX _powerTrainAGX;

        /// <summary>
        /// Sum of the masses of agxRigidBodyMassIgnoreList, which MassLoaded subtracts from the
        /// measured mass.
        /// </summary>
        private double _initialForkMass = 0;
        /// <summary>
        /// Buffers reused on every getLastForce call instead of being created each frame.
        /// </summary>
        private agx.Vec3 _cachedForceVector = new agx.Vec3();
        private agx.Vec3 _cachedTorqueVector = new agx.Vec3();

        public event OnPalletLoad OnPalletLoad;
        public event OnPalletUnload OnPalletUnload;
        private bool _init = false;
        /// <summary>
        /// Set between OnStartSpawn and OnFinishSpawn. While it is set, an engine that is off does
        /// not force the locks in OnUpdate.
        /// </summary>
        private bool _IsSpawning;

        // Mass Filter
        private BasicStepValueController _smoothing;
        /// <summary>
        /// While true, SetSideSpeed returns at once, so the side axis stays locked.
        /// </summary>
        private bool _isSideLocked = false;

        [Tooltip("Rigidbodies to exclude from mass calculation")]
        public List<RigidBody> agxRigidBodyMassIgnoreList;

        [Header("Mass Calculation Filter")]
        public bool EnableMassFilter;
        /// <summary>
        /// Number of one-second passes the mass filter waits between publishing new values; Init
        /// passes it to the filter.
        /// </summary>
        [Range(1, 10)]
        [SerializeField]
        public int Steps = 2;

        /// <summary>
        /// Lift speed from the previous CalculateTotalMass call, used to estimate the lift
        /// acceleration.
        /// </summary>
        private double lifterSpeedPrev = 0;
        /// <summary>
        /// Holds the filter output, so when no new force is read, the held value is fed through the
        /// filter again.
        /// </summary>
        double totalMass = 0;

        /// <summary>
        /// Reset whenever the lift acceleration exceeds 1 in magnitude. The force is read only once
        /// it passes 250, so readings taken while the mast accelerates are skipped.
        /// </summary>
        private agx.Timer timer = new agx.Timer(false);

        [Header("Column Configuration")]
        [Tooltip("This object contains the extensible arms that move the physical and visual pieces of the column")]
        public GameObject columnArmsHolder;
        /// <summary>
        /// Arms found on columnArmsHolder; each update sets their length to LiftValue.
        /// </summary>
        List<ExtensibleArm> columnArms = new List<ExtensibleArm>();

        /// <summary>
        /// True while trimToZero runs. OnUpdate then leaves the lock controllers free to drive the
        /// axes to zero.
        /// </summary>
        private bool _isTrimming = false;
        private float _forkSeparation=0;

        /// <summary>
        /// Reused by ToString for each debug string.
        /// </summary>
        StringBuilder _sb = new StringBuilder();

        public float NormalizedLifterSpeedCmd { get; set; }
        public float NormalizedTiltSpeedCmd { get; set; }
        public float NormalizedSideSpeedCmd { get; set; }
        public float NormalizedShiftSpeedCmd { get; set; }
        public float NormalizedOpenForkSpeedCmd { get; set; }
        /// <summary>
        /// Current lift speed as a fraction of speedLift, e.g. 0.15 / 0.3 = 0.5. Returns 0 without
        /// a lift constraint.
        /// </summary>
        public float NormalizedLiftSpeed { get {
                if(cons_lift != null)
                    return cons_lift.GetCurrentSpeed(Constraint.ControllerType.Primary) / speedLift;
                else
                    return 0F;
            }
        }
        public float HydraulicEffectiveness { get; set; }
        /// <summary>
        /// Lift height as a fraction of the lift range maximum, clamped to 0..1. A height of 1.5
        /// with a maximum of 3 gives 0.5.
        /// </summary>
        public float NormalizedLiftValue { get => Mathf.Clamp01(LiftValue / cons_lift.GetController<RangeController>().Range.Max);}
        /// <summary>
        /// Lift position read from the lift constraint and rounded to two decimals.
        /// </summary>
        public float LiftValue
        {
            get
            {
                if (cons_lift != null)
                {
                    return (float)Math.Round(cons_lift.GetCurrentAngle(), 2);
                }

                return 0F;
            }
        }

        public float SideShiftValue
        {
            get
            {
                if (cons_side != null)
                {
                    return (float)Math.Round(cons_side.GetCurrentAngle(), 2);
                }

                return 0F;
            }
        }

        /// <summary>
        /// Tilt angle converted from the constraint's radians to degrees and rounded to two
        /// decimals.
        /// </summary>
        public float TiltValue
        {
            get
            {
                if (cons_tilt != null)
                {
                    return (float)Math.Round(agx.agxSWIG.radiansToDegrees(cons_tilt.GetCurrentAngle()),2);
                }

                return 0F;
            }
        }

        public float ForwardShiftValue
        {
            get
            {
                if (cons_shift != null)
                {
                    return (float)Math.Round(cons_shift.GetCurrentAngle(), 2);
                }
                return 0F;
            }
        }

        /// <summary>
        /// Measured mass minus the fork's own mass, rounded and never below 0. A total of 650 with
        /// 150 of ignored bodies gives 500.
        /// </summary>
        public float MassLoaded
        {
            get { 
                if(cons_lift != null)
                    return Mathf.Clamp(Mathf.Round((float)(totalMass - _initialForkMass)), 0, float.MaxValue);
                else
                    return 0F;
            }
        }
        /// <summary>
        /// Set only by NotifyTouchingGround and NotifyIsNotTouchingGround.
        /// </summary>
        public bool IsTouchingGround { get; private set; }
        /// <summary>
        /// True when any mast axis has a nonzero speed and the engine is on. The shift axis counts
        /// only when it exists.
        /// </summary>
        public bool IsMoving { get => (cons_lift.GetCurrentSpeed() != 0F || cons_side.GetCurrentSpeed() != 0F || cons_tilt.GetCurrentSpeed() != 0F || (cons_shift != null && cons_shift.GetCurrentSpeed() != 0F)) && engineOn; }
        public bool IsLifting { get => lifterActive; }
        public bool IsLiftActive { get => lifterActive; }
        public bool IsSideActive { get => siderActive; }
        public bool IsTiltActive { get => tilterActive; }
        public bool IsShiftActive { get => shifterActive; }

        /// <summary>
        /// Estimates the load from the vertical force the lift constraint carries. Acceleration is
        /// the change in lift speed over one fixed step, and any change above 1 in magnitude
        /// restarts the timer so inertial forces stay out of the reading.
        /// </summary>
        private void CalculateTotalMass()
        {
            double lifterSpeed = 0;

            lifterSpeed = cons_lift.GetCurrentSpeed();
            double aceleration = (lifterSpeed - lifterSpeedPrev) / Time.fixedDeltaTime;
            if (aceleration > 1 || aceleration < -1)
            {
                timer.reset(true);
            }

            if (timer.getTime() > 250)
            {
                // The last solved force on body 0 is read, and its y part divided by gravity and
                // floored gives the mass: a force of 500.4 times gravity gives 500. If no force is
                // available, the mass becomes 0.
                if (cons_lift.Native.getLastForce(0, ref _cachedForceVector, ref _cachedTorqueVector))
                {
                    totalMass = Math.Floor(_cachedForceVector.y / agx.agxSWIG.GRAVITY_ACCELERATION);
                }
                else
                {
                    totalMass = 0;
                }
            }
            // The filter may return its held value instead of the new one, and that value stays in
            // totalMass.
            totalMass = _smoothing.Smooth((float)totalMass);
            lifterSpeedPrev = lifterSpeed;
        }
        bool engineOn = true;
        /// <summary>
        /// Without a power train, engineOn keeps its last value, which starts as true.
        /// </summary>
        private void updateInputs()
        {
            if(_powerTrainAGX)
                engineOn = _powerTrainAGX.IsWorking();
        }

        public override void Init()
        {
            if(cons_lift)
            {
                liftSpeedController = cons_lift.GetController<TargetSpeedController>();
                liftLockController = cons_lift.GetController<LockController>();
                liftRangeController = cons_lift.GetController<RangeController>();
                // Force computation must be on for getLastForce in CalculateTotalMass to report
                // the load.
                cons_lift.Native.setEnableComputeForces(true);
            }

            if (cons_side)
            {
                sideSpeedController = cons_side.GetController<TargetSpeedController>();
                sideLockController = cons_side.GetController<LockController>();
                sideRangeController = cons_side.GetController<RangeController>();
            }

            if (cons_tilt)
            {
                tiltSpeedController = cons_tilt.GetController<TargetSpeedController>();
                tiltLockController = cons_tilt.GetController<LockController>();
                tiltRangeController = cons_tilt.GetController<RangeController>();
            }

            if (cons_shift)
            {
                shiftSpeedController = cons_shift.GetController<TargetSpeedController>();
                shiftLockController = cons_shift.GetController<LockController>();
                shiftRangeController = cons_shift.GetController<RangeController>();
            }

            // Fork locks are set up only when both forks exist. SetForkSeparation(0) then applies
            // the first listed separation, or 0 if there is none.
            if (cons_left_fork && cons_right_fork)
            {
                leftForkLockController = cons_left_fork.GetController<LockController>();
                rightForkLockController = cons_right_fork.GetController<LockController>();
                SetForkSeparation(0);
            }

            if (columnArmsHolder != null)
            {
                ExtensibleArm[] arms = columnArmsHolder.GetComponents<ExtensibleArm>();
                foreach (var arm in arms)
                {
                    columnArms.Add(arm);
                }
            }

            // The filter starts by holding 0, so while it is enabled, MassLoaded reads 0 until the
            // filter first publishes.
            _smoothing = new BasicStepValueController(0, Steps);
            SetMassEnable(EnableMassFilter);
            _initialForkMass = 0;
            // Null entries are skipped; the sum is the mass that MassLoaded leaves out.
            foreach (var rb in agxRigidBodyMassIgnoreList)
            {
                if (rb != null)
                    _initialForkMass += rb.MassProperties.Mass.UserValue;
            }
            SaveRanges();

            timer = new agx.Timer(false);
            HydraulicEffectiveness = 1;
            _init = true;

        }

        /// <summary>
        /// The power train is required, because OnUpdate calls SetMode on it every frame.
        /// </summary>
        public override void InjectDependencies(IContainer container) {
            _powerTrainAGX = container.GetVehicleComponent<PowerTrainAGX>();
            Assert.IsNotNull(_powerTrainAGX, "PowerTrainAGX component is not present");
        }

        public override void OnUpdate()
        {
            // Inputs are read first so engineOn is current when the lock-or-move choice is made.
            updateInputs();
            CalculateTotalMass();
            if (!_isTrimming)
            {
                // Parsed as (!engineOn && !_IsSpawning) || _isFullyLocked. All axes lock when the
                // engine is off outside a spawn, and whenever LockAnyMovement has set the full
                // lock.
                if (!engineOn && !_IsSpawning || _isFullyLocked) {
                    LockElevator();
                    LockColumn();
                    LockSide();
                    LockShift();
                }
                else {
                    // Each setter still locks its own axis when there is no command, a limit is
                    // near or the engine is off.
                    setLifterSpeed();
                    SetTiltSpeed();
                    SetSideSpeed();
                    SetShiftSpeed();
                }
            }

            foreach (ExtensibleArm arm in columnArms)
            {
                arm.ArmLength = LiftValue;
            }

            // With _minMastHeight at 1.0, a lift of 1.2 selects turtle and a lift of 0.8 selects
            // rabbit.
            _powerTrainAGX.SetMode(LiftValue >= _minMastHeight ? RabbitTurtleControl.Mode.Turtle : RabbitTurtleControl.Mode.Rabbit, true);

        }

        public override void OnStartSpawn()
        {
            _IsSpawning = true;
        }

        public override void OnFinishSpawn()
        {
            _IsSpawning = false;
            // Trims the axes to zero over one second after the spawn ends.
            var routine = trimToZero(1);
			StartCoroutine(routine);
        }

        /// <summary>
        /// Disables the speed controllers and enables the locks at position 0, so lift, side, tilt
        /// and, if present, shift are pulled to zero. OnUpdate skips its control while _isTrimming
        /// is set, and normal control resumes after the wait.
        /// </summary>
        IEnumerator trimToZero(float _trimTime)
        {
            _isTrimming = true;
            liftSpeedController.Enable = false;
            liftSpeedController.LockAtZeroSpeed = false;
            tiltSpeedController.Enable = false;
            tiltSpeedController.LockAtZeroSpeed = false;
            sideSpeedController.Enable = false;
            sideSpeedController.LockAtZeroSpeed = false;
            if (cons_shift != null)
            {
                shiftSpeedController.Enable = false;
                shiftSpeedController.LockAtZeroSpeed = false;
            }

            liftLockController.Enable = true;
            sideLockController.Enable = true;
            tiltLockController.Enable = true;
            if (cons_shift != null) shiftLockController.Enable = true;

            liftLockController.Position = 0;
			sideLockController.Position = 0;
			tiltLockController.Position = 0;
			if (cons_shift != null) shiftLockController.Position = 0;

            yield return new WaitForSeconds(_trimTime);
            _isTrimming = false;
        } 

        bool _isLifterLocked = false;
        bool _isFullyLocked = false;

        /// <summary>
        /// Moves the lift at the commanded speed or locks it. Any shift command holds the lift, so
        /// the two axes do not move in the same update.
        /// </summary>
        void setLifterSpeed()
        {
            if (_isLifterLocked) return;

            // With a lift range maximum of 3 and a 0.005 margin, upward motion stops above 2.995,
            // while downward commands still pass.
            bool maxLiftReached = cons_lift.GetCurrentAngle(Constraint.ControllerType.Primary) > liftRangeController.Range.Max - endOfRunThresholdMeters;
            bool minLiftReached = cons_lift.GetCurrentAngle(Constraint.ControllerType.Primary) < liftRangeController.Range.Min + endOfRunThresholdMeters;
            if(Math.Abs(NormalizedShiftSpeedCmd) > 0)
            {
                LockElevator();
            }
            else if (engineOn && (NormalizedLifterSpeedCmd > 0 && !maxLiftReached || NormalizedLifterSpeedCmd < 0 && !minLiftReached))
            {
                liftLockController.Enable = false;
                liftSpeedController.Enable = true;
                liftSpeedController.LockAtZeroSpeed = false;
                // A command of 0.5 with speedLift 0.3 and effectiveness 0.8 gives a target of
                // 0.12.
                liftSpeedController.Speed = NormalizedLifterSpeedCmd * speedLift * HydraulicEffectiveness;
                lifterActive = true;
            }
            else
            {
                LockElevator();
            }
        }

        void SetTiltSpeed()
        {
            if (_isTiltLocked) return;

            // Tilt limits are in radians, so the degree margin is converted: 1 degree is about
            // 0.0175 rad.
            bool maxTiltReached = cons_tilt.GetCurrentAngle(Constraint.ControllerType.Primary) > tiltRangeController.Range.Max - agx.agxSWIG.degreesToRadians(endOfRunThresholdDegrees);
            bool minTiltReached = cons_tilt.GetCurrentAngle(Constraint.ControllerType.Primary) < tiltRangeController.Range.Min + agx.agxSWIG.degreesToRadians(endOfRunThresholdDegrees);

            if (engineOn && (NormalizedTiltSpeedCmd > 0 && !maxTiltReached || NormalizedTiltSpeedCmd < 0 && !minTiltReached))
            {
                tiltSpeedController.Speed = speedTilt * NormalizedTiltSpeedCmd * HydraulicEffectiveness;
                tiltSpeedController.LockAtZeroSpeed = false;
                tiltLockController.Enable = false;
                tilterActive = true;
            }
            else
            {
                LockColumn();
            }
        }

        void SetSideSpeed()
        {
            // A side lock set through SetSideLocked keeps the axis held regardless of the command.
            if (_isSideLocked) return;
            
            bool maxSideReached = cons_side.GetCurrentAngle(Constraint.ControllerType.Primary) > sideRangeController.Range.Max - endOfRunThresholdMeters;
            bool minSideReached = cons_side.GetCurrentAngle(Constraint.ControllerType.Primary) < sideRangeController.Range.Min + endOfRunThresholdMeters;

            if (engineOn && (NormalizedSideSpeedCmd > 0 && !maxSideReached || NormalizedSideSpeedCmd < 0 && !minSideReached) ) {
                sideSpeedController.Speed = speedSide * NormalizedSideSpeedCmd * HydraulicEffectiveness;
                sideSpeedController.LockAtZeroSpeed = false;
                sideLockController.Enable = false;
                siderActive = true;
            }
            else
            {
                LockSide();
            }
        }

        void SetShiftSpeed()
        {
            // Without a shift constraint, nothing is set and the shift axis is ignored.
            if (cons_shift != null)
            {
                bool maxShiftReached = cons_shift.GetCurrentAngle(Constraint.ControllerType.Primary) > shiftRangeController.Range.Max - endOfRunThresholdMeters;
                bool minShiftReached = cons_shift.GetCurrentAngle(Constraint.ControllerType.Primary) < shiftRangeController.Range.Min + endOfRunThresholdMeters;

                if (engineOn && (NormalizedShiftSpeedCmd > 0 && !maxShiftReached || NormalizedShiftSpeedCmd < 0 && !minShiftReached))
                {
                    shiftSpeedController.Speed = speedShift * NormalizedShiftSpeedCmd * HydraulicEffectiveness;
                    shiftSpeedController.LockAtZeroSpeed = false;
                    shiftLockController.Enable = false;
                    shifterActive = true;
                }
                else
                {
                    LockShift();
                }
            }
        }

        /// <summary>
        /// An index outside the list, or a missing list, is caught and gives a separation of 0.
        /// Each fork lock moves to half the separation, so 0.6 puts each fork at 0.3.
        /// </summary>
        public void SetForkSeparation(int _index)
        {
            _forkSeparation = 0;

            try {
                _forkSeparation = forkSeparationPositions[_index];
            }
            catch(Exception)
            {
                _forkSeparation = 0;
            }

            leftForkLockController.Position = _forkSeparation / 2;
            rightForkLockController.Position = _forkSeparation / 2;
        }

        public float GetForkSeparation()
        {
            return _forkSeparation;
        }

        /// <summary>
        /// Unlocking only clears the flag; the next SetSideSpeed applies the side command again.
        /// </summary>
        public void SetSideLocked(bool locked)
        {
            
            _isSideLocked = locked;
            if (locked) LockSide();
        }

        /// <summary>
        /// Locks every axis at once, and OnUpdate keeps locking them while the flag stays set.
        /// Clearing the flag lets the speed setters run again.
        /// </summary>
        public void LockAnyMovement(bool islocked)
        {
            _isFullyLocked = islocked;
            if (_isFullyLocked) {
                LockSide();
                LockColumn();
                LockShift();
                LockElevator();
            }
        }
        bool _isTiltLocked = false;

        /// <summary>
        /// Holds the lift where it is. The target speed drops to 0 with lock-at-zero-speed, and the
        /// lock position is set to the current position so the lock does not pull toward an older
        /// target.
        /// </summary>
        void LockElevator()
        {
            liftSpeedController.Speed = 0;
            liftSpeedController.LockAtZeroSpeed = true;
            liftLockController.Position = cons_lift.GetCurrentAngle(Constraint.ControllerType.Primary);
            liftLockController.Enable = true;
            liftSpeedController.Enable = true;
            lifterActive = false;
        }

        /// <summary>
        /// Same holding pattern for the tilt axis, locked at its current angle.
        /// </summary>
        void LockColumn()
        {
            tiltSpeedController.Enable = true;
            tiltSpeedController.Speed = 0;
            tiltSpeedController.LockAtZeroSpeed = true;
            tiltLockController.Enable = true;
            tiltLockController.Position = cons_tilt.GetCurrentAngle(Constraint.ControllerType.Primary);
            tilterActive = false;
        }

        /// <summary>
        /// Same holding pattern for the side axis; does nothing when there is no side constraint.
        /// </summary>
        void LockSide()
        {
            if (cons_side != null)
            {
                sideSpeedController.Enable = true;
                sideSpeedController.Speed = 0;
                sideSpeedController.LockAtZeroSpeed = true;
                sideLockController.Enable = true;
                sideLockController.Position = cons_side.GetCurrentAngle(Constraint.ControllerType.Primary);
                siderActive = false;
            }
        }

        /// <summary>
        /// Same holding pattern for the shift axis; does nothing when there is no shift constraint.
        /// </summary>
        void LockShift()
        {
            if (cons_shift != null)
            {
                shiftSpeedController.Enable = true;
                shiftSpeedController.Speed = 0;
                shiftSpeedController.LockAtZeroSpeed = true;
                shiftLockController.Enable = true;
                shiftLockController.Position = cons_shift.GetCurrentAngle(Constraint.ControllerType.Primary);
                shifterActive = false;
            }
        }
        
        /// <summary>
        /// Returns a placeholder until Init has run, because the text reads the controllers that
        /// Init fetches.
        /// </summary>
        public override string ToString() {

            _sb.Clear();
            
            if(!_init)
                return "Not initialized";

            _sb.Append("-- Lifter Info ---\n");
            _sb.Append(String.Format("Normalized Lift Speed Input: {0:F3}\n",NormalizedLifterSpeedCmd));
            _sb.Append(String.Format("Normalized Tilt Speed Input: {0:F3}\n",NormalizedTiltSpeedCmd));
            _sb.Append(String.Format("Normalized Shift Speed Input: {0:F3}\n",NormalizedShiftSpeedCmd));
            _sb.Append(String.Format("Normalized Side Speed Input: {0:F3}\n",NormalizedSideSpeedCmd));
            _sb.Append(String.Format("Normalized Lift Value: {0:F3}\n", NormalizedLiftValue));
            _sb.Append(String.Format("Hydraulic Effectiveness: {0:F3}\n", HydraulicEffectiveness));
            _sb.Append(" Lift\n");
            _sb.Append(String.Format("    Speed: {0:F3}\n", liftSpeedController.Speed));
            _sb.Append(String.Format("     Lift: {0:F3}\n", LiftValue));
            _sb.Append(" Side\n");
            _sb.Append(String.Format("    Speed Target: {0:F3}\n", sideSpeedController.Speed));
            _sb.Append(String.Format("    Value: {0:F3}\n", SideShiftValue));
            _sb.Append(" Tilt\n");
            _sb.Append(String.Format("    Speed Target: {0:F3}\n", tiltSpeedController.Speed));
            _sb.Append(String.Format("     Tilt: {0:F3}\n", TiltValue));
            _sb.Append(" Shift\n");
            _sb.Append(String.Format("    Speed Target: {0:F3}\n", shiftSpeedController.Speed));
            _sb.Append(String.Format("     Shift: {0:F3}\n", ForwardShiftValue));
            _sb.Append(String.Format("Mass Loaded: {0:F3}\n", MassLoaded));

            return _sb.ToString();
        }


        // ILifterAgx
        public void SetMassSteps(int liftSteps) {
            // Resets the filter to hold 0 with the new step count, so MassLoaded reads 0 until the
            // filter publishes again.
            _smoothing.Set(0,liftSteps);
        }

        /// <summary>
        /// A disabled filter returns each value unchanged.
        /// </summary>
        public void SetMassEnable(bool liftEnableMassFilter) {
            _smoothing.Enabled = liftEnableMassFilter;
        }

        public void NotifyCollision(GameObject collisionSource, agxCollide.GeometryContact geometryContact, Tags[] tags)
        {
            OnForkCollision?.Invoke(collisionSource, geometryContact, tags);
        }

        /// <summary>
        /// IsTouchingGround is updated before the event fires, so handlers read the new state.
        /// </summary>
        public void NotifyTouchingGround(GameObject collisionSource)
        {
            IsTouchingGround = true;
            OnForkTouchingGround?.Invoke(collisionSource);    
        }

        public void NotifyIsNotTouchingGround()
        {
            IsTouchingGround = false;
            OnForkIsNotTouchingGround?.Invoke();
        }

        void SaveRanges()
        {
        }


        #region Forks


        /// <summary>
        /// Basic step value controller allows the user to create reduce to fraction value at given step rate.
        /// </summary>
        private class BasicStepValueController {
            /// <summary>
            /// Starts holding initialValue with the pass count and time stamp at zero.
            /// </summary>
            public BasicStepValueController(float initialValue, int steps) { Set(initialValue,steps); }
            public void Set(float initialValue, int steps) {
                _initialValue = initialValue;
                StepsInSeconds = steps;
                _currentPass = 0;
                _lastTime = 0;
            }
            float _initialValue;
            public bool Enabled;
            public int StepsInSeconds = 1;
            int _currentPass;
            private float _lastTime;
            /// <summary>
            /// Counts one pass each time more than a second of Time.time has passed since the last
            /// count. Until the count equals StepsInSeconds, it returns the held value; then it
            /// stores and returns the new value and restarts the count. With 2 steps, calls at 0.5
            /// and 1.1 seconds return the held value, and a call at 2.2 seconds publishes.
            /// </summary>
            public float Smooth(float val)
            {
                if (!Enabled)
                    return val;

                var time = Time.time - _lastTime;
                if (time > 1)
                {
                    _currentPass++;
                    _lastTime = Time.time;
                }

                // Equality, not at-least: publishing happens exactly when the count reaches
                // StepsInSeconds.
                if(_currentPass != StepsInSeconds)
                    return _initialValue;

                _currentPass = 0;
                _initialValue = val;
                return val;
            }
        }

        /// <summary>
        /// The pallet notifications only forward to their events.
        /// </summary>
        public void NotifyIsPalletLoaded(GameObject loadedPallet)
        {
            OnPalletLoad?.Invoke(loadedPallet);
        }

        public void NotifyIsPalletUnloaded(GameObject unloadedPallet)
        {
            OnPalletUnload?.Invoke(unloadedPallet);
        }

        #endregion
    }
}
