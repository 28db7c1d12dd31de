/*
 * Drives a forklift's lift, tilt, side-shift and optional shift joints in an AGX simulation from
 * normalized commands, and reports joint positions, the estimated load mass and fork contact
 * events. Init resolves each constraint's speed, lock and range controllers and caches the joint
 * limits and the unloaded fork mass. InjectDependencies supplies the powertrain, whose RPM caps
 * the lifting force. Each OnUpdate does one of three things: it locks the lift, tilt and side
 * joints when the powertrain is off, it turns each command into a target speed and force range, or
 * it leaves the joints alone while a post-spawn trim coroutine holds them at zero. Arm lengths
 * follow the lift value on every frame.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Assertions;
using AGXUnity;
using agx;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using agxCollide;
using Constraint = AGXUnity.Constraint;
using RigidBody = AGXUnity.RigidBody;
using LockController = AGXUnity.LockController;
using TargetSpeedController = AGXUnity.TargetSpeedController;
using RangeController = AGXUnity.RangeController;
using RangeReal = AGXUnity.RangeReal;


namespace VehicleDynamics.AGX
{
    public class LiftAGX : BaseVehicleComponent, ILifterAGX
    {


        #region Public Interface ILifterAGX
        /// <summary>
        /// Lift and shift commands scale their target speed by their value, tilt uses only the
        /// sign, and side is compared against sideDeadZone.
        /// </summary>
        public float NormalizedLifterSpeedCmd { get; set; }
        public float NormalizedTiltSpeedCmd { get; set; }
        public float NormalizedSideSpeedCmd { get; set; }
        public float NormalizedShiftSpeedCmd { get; set; }

        public float NormalizedOpenForkSpeedCmd { get; set; }

        /// <summary>
        /// Multiplies each commanded target speed, and at zero it makes IsMoving and IsLifting
        /// false; Init sets it to 1.
        /// </summary>
        public float HydraulicEffectiveness { get; set; }
        /// <summary>
        /// Divides the lift position by the range controller's upper limit and clamps the result to
        /// 0..1; e.g. 0.9 of a 1.8 maximum gives 0.5. The range controller is only assigned in
        /// Init.
        /// </summary>
        public float NormalizedLiftValue => Mathf.Clamp01(LiftValue / _liftRangeController.Range.Max);

        /// <summary>
        /// Base lift speed. It is the lower clamp of the RPM-scaled raising speed and the divisor
        /// in NormalizedLiftSpeed.
        /// </summary>
        [Header("Configuration")]
        public float speedLift = 0.3f;
        public float speedSideLift = 0.2f;
        public float speedShift = 0.2f;
        public float sideDeadZone = 0f;
        /// <summary>
        /// Upper clamp for the RPM-scaled speed used when raising.
        /// </summary>
        public float maxSpeedLift = 0.6f;
        /// <summary>
        /// Holds the lift controller's target as read at the start of the last setLifterSpeed,
        /// before that call rewrites it; ToString shows it.
        /// </summary>
        public float currentLiftTargetSpeed = 0f;
        /// <summary>
        /// Fixed tilt speed magnitude; the tilt command's size does not change it.
        /// </summary>
        public float angleSpeedLift = 0.1f;
        float _initialTiltAngle = 0f;
        double _initialForkMass = 0;
        /// <summary>
        /// Reused output buffers for getLastForce in CalculateTotalMass, so mass reads do not
        /// allocate new vectors.
        /// </summary>
        Vec3 _cachedForceVector = new Vec3();
        Vec3 _cachedTorqueVector = new Vec3();
        bool _firstTime = false;
        /// <summary>
        /// Reused by ToString, which clears it before building each report.
        /// </summary>
        StringBuilder _sb = new StringBuilder();
        /// <summary>
        /// Lift force limit at maximum RPM. CalculateMaxForcePerRPM scales it down by the current
        /// RPM, and it is the upper force bound when lowering and locking.
        /// </summary>
        public float maxForce = 30000f;
        /// <summary>
        /// Tilt torque bound; it is copied unscaled into currentMaxTorquePerRPM.
        /// </summary>
        public float maxTorque = 12000f;

        public float LiftValue
        {

            get
            {
                // cons_lift and _prismaticLift are both assigned in Init, so this check returns 0
                // before Init. The position is rounded to two decimals, e.g. 1.234 becomes 1.23.
                if (cons_lift != null)
                {
                    return (float)System.Math.Round(_prismaticLift.getAngle(), 2); //The value of the angle is the extended distance
                }
                return 0f;
            }

        }

        public float SideShiftValue
        {

            get
            {
                if (cons_side != null)
                {
                    return (float)System.Math.Round(_prismaticSideShift.getAngle(), 2); //The value of the angle is the extended distance
                }
                return 0f;
            }

        }

        public event ForkCollision OnForkCollision;
        public event ForkTouchingGround OnForkTouchingGround;
        public event ForkUp OnForkIsNotTouchingGround;
        public event OnPalletLoad OnPalletLoad;
        public event OnPalletUnload OnPalletUnload;

        /// <summary>
        /// Number of passes, each longer than one second, that the mass filter waits before
        /// accepting a new reading; Init passes it to the filter.
        /// </summary>
        [Range(1, 10)]
        [SerializeField]
        public int Steps = 2;


        public float TiltValue
        {

            get
            {

                if (cons_column != null)
                {
                    // Converts the hinge angle to degrees so it can be compared with the tilt
                    // limits that SaveRanges stores in degrees.
                    return (float)System.Math.Round(agxSWIG.radiansToDegrees(_hingeTilt.getAngle()), 2);
                }
                return 0f;
            }

        }
        public float ForwardShiftValue
        {
            get
            {
                return 0f;
            }
        }

        /// <summary>
        /// Normalize value between -1 and 1 of speed of the lifter
        /// </summary>
        public float NormalizedLiftSpeed
        {
            get
            {
                if (cons_lift != null)
                {
                    // Divides the measured joint speed by the base speedLift, so RPM scaling can
                    // push the result past ±1; e.g. 0.45 / 0.3 = 1.5.
                    return cons_lift.GetCurrentSpeed(Constraint.ControllerType.Primary) / this.speedLift;
                }
                return 0f;
            }
        }


        /// <summary>
        /// Estimated mass loaded in kilograms
        /// </summary>
        public float MassLoaded
        {
            get
            {
                if (cons_lift != null)
                {
                    double mass = CalculateTotalMass();
                    // Subtracts the unloaded fork, mast and ignore-list mass from the filtered
                    // total, rounds to whole kilograms and floors at zero; e.g. a 1250 total minus
                    // an 800 baseline gives 450.
                    return Mathf.Clamp(Mathf.Round((float)(mass - _initialForkMass)), 0, float.MaxValue);
                }
                return 0f;
            }
        }

        public bool IsTouchingGround { get; private set; }
        /// <summary>
        /// Shift commands are not counted here. The powertrain must be working and hydraulics must
        /// be nonzero.
        /// </summary>
        public bool IsMoving => (NormalizedLifterSpeedCmd != 0 || NormalizedTiltSpeedCmd != 0 || NormalizedSideSpeedCmd != 0) && _powerTrainAGX.IsWorking() && !(HydraulicEffectiveness == 0);
        public bool IsLifting => NormalizedLifterSpeedCmd != 0 && _powerTrainAGX.IsWorking() && !(HydraulicEffectiveness == 0);

        /// <summary>
        /// Requires the lift to sit strictly inside its cached range, shrunk by LowerRangeThreshold
        /// at the bottom and UpperRangeThreshold at the top; e.g. a 0..2 range gives 0.03..1.99.
        /// </summary>
        public bool IsLiftActive => LiftValue > _prismaticRangeLower + LowerRangeThreshold && LiftValue < _prismaticRangeUpper - UpperRangeThreshold && _powerTrainAGX.IsWorking();

        /// <summary>
        /// Side and tilt use fixed 0.01 margins; the tilt margin is in degrees because TiltValue
        /// and its limits are.
        /// </summary>
        public bool IsSideActive => SideShiftValue > _prismaticSideShiftLower + 0.01 && SideShiftValue < _prismaticSideShiftUpper - 0.01f && _powerTrainAGX.IsWorking();
        public bool IsTiltActive => TiltValue > _hingeTiltRangeLower + 0.01 && TiltValue < _hingeTiltRangeUpper - 0.01f && _powerTrainAGX.IsWorking();

        public bool IsShiftActive => false;

        #endregion

        /// <summary>
        /// Cache values as initial values. It could change when a pallet is loaded
        /// </summary>
        void SaveRanges()
        {

            // Reads the limits once, from Init. Later range changes do not reach the Is*Active
            // checks.
            _prismaticRangeLower = _prismaticLift.getRange1D().getRange().lower();
            _prismaticRangeUpper = _prismaticLift.getRange1D().getRange().upper();

            _prismaticSideShiftLower = _prismaticSideShift.getRange1D().getRange().lower();
            _prismaticSideShiftUpper = _prismaticSideShift.getRange1D().getRange().upper();

            _hingeTiltRangeLower = (float)agxSWIG.radiansToDegrees(_hingeTilt.getRange1D().getRange().lower());
            _hingeTiltRangeUpper = (float)agxSWIG.radiansToDegrees(_hingeTilt.getRange1D().getRange().upper());

        }

        /// <summary>
        /// Turns the lift joint's last vertical constraint force into a mass by dividing by
        /// gravity, then passes it through the step filter; e.g. a force of 9810 with g near 9.81
        /// gives about 1000.
        /// </summary>
        private double CalculateTotalMass()
        {
            _cachedForceVector.set(0, 0, 0);
            _cachedTorqueVector.set(0, 0, 0);
            double mass = 0.0;
            // When getLastForce returns false, mass stays 0 before it is filtered.
            if (_prismaticLift.getLastForce(0, ref _cachedForceVector, ref _cachedTorqueVector))
            {
                mass = _cachedForceVector.y / agxSWIG.GRAVITY_ACCELERATION;
            }
            // With the filter enabled, this returns the held value until enough passes have
            // elapsed, so MassLoaded updates in steps.
            mass = _smoothing.Smooth((float)mass);

            return mass;
        }

        /// <summary>
        /// Resolves the constraints and their controllers from the serialized references and
        /// enables the force computation that later force reads use. It then builds the mass filter
        /// and caches the unloaded mass and joint limits. LiftValue, MassLoaded and the Is*Active
        /// checks all depend on the fields set here.
        /// </summary>
        public override void Init()
        {

            // Constraints
            cons_lift = lifter.GetComponent<Constraint>();

            // Enables per-step constraint force computation, which the getLastForce reads on this
            // joint rely on.
            cons_lift.Native.setEnableComputeForces(true);

            cons_column = angleLifter.GetComponent<Constraint>();
            cons_column.Native.setEnableComputeForces(true);

            cons_side = sideLifter.GetComponent<Constraint>();

            _liftRangeController = cons_lift.GetComponent<RangeController>();

            columnAngleSpeedController = cons_column.GetComponent<TargetSpeedController>();
            // Makes the tilt joint hold still whenever its target speed is zero.
            columnAngleSpeedController.LockAtZeroSpeed = true;

            columnAngleLockController = cons_column.GetComponent<LockController>();

            angleRangeTiltController = cons_column.GetComponent<RangeController>();

            _prismaticLift = cons_lift.Native.asPrismatic();

            // The fork body is the lift joint's reference object and the mast body is the
            // side-shift joint's; both masses form the unloaded baseline.
            _forkRigidbody = cons_lift.AttachmentPair.ReferenceObject.GetComponent<RigidBody>();
            _mastRigidbody = cons_side.AttachmentPair.ReferenceObject.GetComponent<RigidBody>();

            columnAngleSpeedController.Enable = true;

            liftSpeedController = cons_lift.GetComponent<TargetSpeedController>();
            liftLockController = cons_lift.GetComponent<LockController>();
            liftSpeedController.Enable = true;

            sideLockController = cons_side.GetComponent<LockController>();
            sideSpeedController = cons_side.GetComponent<TargetSpeedController>();
            _prismaticSideShift = cons_side.Native.asPrismatic();
            _prismaticSideShift.setEnableComputeForces(true);

            //Get current Hinge
            _hingeTilt = cons_column.Native as Hinge;

            //Initialize shift controllers only if it's defined in editor
            if (shifter != null)
            {
                cons_shift = shifter.GetComponent<Constraint>();
                _prismaticShift = cons_shift.Native.asPrismatic();
                _prismaticShift.setEnableComputeForces(true);
                shiftLockController = cons_shift.GetComponent<LockController>();
                shiftSpeedController = cons_shift.GetComponent<TargetSpeedController>();
            }



            //Get all arms defined in editor
            if (columnArmsHolder != null)
            {
                // Collects every ExtensibleArm component on the holder; OnUpdate sets each arm's
                // length to LiftValue.
                ExtensibleArm[] arms = columnArmsHolder.GetComponents<ExtensibleArm>();
                for (int i = 0; i < arms.Length; i++)
                    columnArms.Add(arms[i]);
            }

            // The filter starts at 0 and reports a measured mass only after Steps passes.
            _smoothing = new BasicStepValueController(0, Steps);

            // Runs after the filter is created, because SetMassEnable writes to it.
            SetMassEnable(EnableMassFilter);
            // The baseline uses the configured user masses, so MassLoaded counts only mass beyond
            // the fork, mast and ignore-list bodies.
            _initialForkMass = _forkRigidbody.MassProperties.Mass.UserValue + _mastRigidbody.MassProperties.Mass.UserValue;
            foreach (RigidBody forkLoadPart in agxRigidBodyMassIgnoreList)
                _initialForkMass += forkLoadPart.MassProperties.Mass.UserValue;

            SaveRanges();

            // Starts at full effectiveness, so commanded speeds are unscaled.
            HydraulicEffectiveness = 1f;
            // Gates ToString, which needs the controllers resolved above.
            _init = true;
        }

        public override void InjectDependencies(IContainer container)
        {
            _powerTrainAGX = container.GetVehicleComponent<PowerTrainAGX>();
            // The powertrain is required: OnUpdate and the Is* properties call IsWorking on it.
            Assert.IsNotNull(_powerTrainAGX, "PowerTrainAGX component is not present");

            _ignitionController = container.GetVehicleComponent<IIgnitionController>();
            // Cached once; CalculateMaxForcePerRPM divides the current RPM by it.
            maxRPM = _powerTrainAGX.MaxRpm;
        }

        bool _init = false;
        float maxRPM;
        float maxPeakForce;
        RigidBody _forkRigidbody;
        RigidBody _mastRigidbody;

        public override void OnUpdate()
        {
            if (!_isTrimming)
            {
                // While spawning, the command path runs even with the powertrain off, so the
                // joints are not locked then.
                if (!_powerTrainAGX.IsWorking() && !_IsSpawning)
                {
                    LockElevator();
                    LockColumn();
                    LockSide();
                }
                else
                {
                    // The force cap is recomputed first, because setLifterSpeed compares it with
                    // the measured forces.
                    CalculateMaxForcePerRPM();
                    setLifterSpeed();
                    SetColumnSpeed();
                    SetSideSpeed();
                    SetShiftSpeed();
                }
            }
            else
            {
                //take no action when trimming to zero (Wrapper sets speed) but continue in order to update arm length
            }
            // Runs in every branch, trimming included, so the arms track the lift position.
            foreach (ExtensibleArm arm in columnArms)
                arm.ArmLength = LiftValue;
        }


        #region LIFTER STATE
        bool _IsSpawning = false;
        public override void OnStartSpawn()
        {
            _IsSpawning = true;
        }
        /// <summary>
        /// Clears the spawn flag and starts a one-second trim that drives the lift, side and tilt
        /// joints toward position 0.
        /// </summary>
        public override void OnFinishSpawn()
        {
            _IsSpawning = false;
            IEnumerator coroutine = trimToZero(1f);
            StartCoroutine(coroutine);
        }

        bool _isTrimming = false;
        /// <summary>
        /// Lets only the lock controllers act, targeting position 0, for _trimTime seconds while
        /// OnUpdate skips command handling. Afterwards the next OnUpdate reconfigures the
        /// controllers from the commands or locks them.
        /// </summary>
        IEnumerator trimToZero(float _trimTime)
        {

            _isTrimming = true;

            // Speed controllers are disabled and stop locking at zero speed, so only the lock
            // controllers set below act on these joints.
            liftSpeedController.Enable = false;
            liftSpeedController.LockAtZeroSpeed = false;

            columnAngleSpeedController.Enable = false;
            columnAngleSpeedController.LockAtZeroSpeed = false;

            sideSpeedController.Enable = false;
            sideSpeedController.LockAtZeroSpeed = false;

            liftLockController.Enable = true;
            sideLockController.Enable = true;
            columnAngleLockController.Enable = true;

            liftLockController.Position = 0;
            sideLockController.Position = 0;
            columnAngleLockController.Position = 0;

            yield return new WaitForSeconds(_trimTime);

            _isTrimming = false;
        }
        #endregion


        #region MASS/FORCE CALCULATIONS

        /// <summary>
        /// Lift force cap for the current frame, proportional to RPM; the torque cap equals
        /// maxTorque.
        /// </summary>
        public float currentMaxForcePerRPM;
        public float currentMaxTorquePerRPM;

        /// <summary>
        /// Refreshed in setLifterSpeed and SetColumnSpeed; the lift and lock forces feed the
        /// raising check.
        /// </summary>
        public float currentLiftForce;
        public float currentLockForce;
        public float currentColumnTorque;

        [Tooltip("Rigidbodies to exclude from mass calculation")]
        public List<RigidBody> agxRigidBodyMassIgnoreList;//Rigidbodies that should not be included in mass calculation

        [Header("Mass Calculation Filter")]
        public bool EnableMassFilter;
        /// <summary>
        /// Joint limits cached by SaveRanges for the Is*Active checks; the tilt limits are in
        /// degrees.
        /// </summary>
        private double _prismaticRangeLower;
        private double _prismaticRangeUpper;

        private double _prismaticSideShiftLower;
        private double _prismaticSideShiftUpper;

        private float _hingeTiltRangeLower;
        private float _hingeTiltRangeUpper;

        /// <summary>
        /// The maximum engine power available for the lifter.
        /// </summary>
        void CalculateMaxForcePerRPM()
        {
            // Scales maxForce linearly by RPM; e.g. 1500 of 3000 RPM with maxForce 30000 gives
            // 15000.
            currentMaxForcePerRPM = _powerTrainAGX.Rpm() * maxForce / maxRPM;
            currentMaxTorquePerRPM = maxTorque;
        }

        /// <summary>
        ///  If NormalizedLifterSpeedCmd is 0, activates the lock to the elevator so it stops movement = It does not make force on it. 
        ///  Else, If you give it positive speed, the target speed controller is activated so it  makes the joint with the floor to go up(obtaining positive)
        ///  or down (obtaining negative) , also taking into account the engine RPM to calculate the force (speed = speedLift * rpms / minRPMS)
        ///  and deactivating the lock to elevator.
        /// When you have it with 0 speed, go back to activating lock again
        /// If you give the speed negatively, it just goes down
        /// </summary>
        void setLifterSpeed()
        {
            // Captured before this method rewrites the controller's speed.
            currentLiftTargetSpeed = liftSpeedController.Speed;

            Vec3 forceVector = new Vec3();
            Vec3 torqueVector = new Vec3();
            // The vertical component of the lift joint's last force is compared with the RPM cap
            // below.
            cons_lift.Native.getLastForce(0, ref forceVector, ref torqueVector);

            currentLiftForce = (float)forceVector.y;

            currentLockForce = (float)liftLockController.Native.getCurrentForce();
            // RPM scaling applies only when raising with ClutchEngaged positive or isEngaged zero;
            // e.g. speedLift 0.3 at 1500 RPM over MinRpm 1000 gives 0.45, clamped to 0.3..0.6.
            if (NormalizedLifterSpeedCmd > 0.0f && (_powerTrainAGX.ClutchEngaged > 0 || _powerTrainAGX.isEngaged == 0))
            {
                effectiveSpeedLift = Mathf.Clamp((this.speedLift * _powerTrainAGX.Rpm()) / _powerTrainAGX.MinRpm, speedLift, maxSpeedLift);
            }
            else
            {
                effectiveSpeedLift = this.speedLift;
            }
            float safetyFactor = 1.2f;
            // Raising needs the RPM cap to exceed both the joint force and the lock force by 20%;
            // e.g. a 12000 cap allows forces below 10000. Otherwise the lift locks where it is.
            if (NormalizedLifterSpeedCmd > 0.0f)
            {
                if (currentMaxForcePerRPM > currentLiftForce * safetyFactor && currentMaxForcePerRPM > currentLockForce * safetyFactor)
                {
                    liftSpeedController.Enable = true;
                    liftSpeedController.LockAtZeroSpeed = false;
                    liftLockController.Enable = false;
                    // The lower bound stays at -4000 while the upper bound follows the RPM cap.
                    liftSpeedController.ForceRange = new RangeReal(-4000f, currentMaxForcePerRPM);
                    liftSpeedController.Speed = effectiveSpeedLift * NormalizedLifterSpeedCmd * HydraulicEffectiveness;
                }
                else
                {
                    LockElevator(); //its moving beyond limit, lock
                }
            }
            else if (NormalizedLifterSpeedCmd < 0.0f)
            {
                // Lowering skips the force check and uses the full maxForce upper bound.
                // effectiveSpeedLift equals speedLift here, and the speed is negative because the
                // command is.
                liftLockController.Enable = false;
                liftSpeedController.Enable = true;
                liftSpeedController.LockAtZeroSpeed = false;
                liftSpeedController.ForceRange = new RangeReal(-4000f, maxForce);
                liftSpeedController.Speed = effectiveSpeedLift * NormalizedLifterSpeedCmd * HydraulicEffectiveness;
            }
            else
            {
                // A zero command holds the lift in place.
                LockElevator();
            }



        }

        public void SetForkSeparation(int _index)
        {
        }

        public float GetForkSeparation()
        {
            return 0.45f;
        }
        #endregion
        #region LOCKS 

        public void SetSideLocked(bool locked)
        {
        }

        public void LockAnyMovement(bool islock)
        {
        }

        /// <summary>
        /// Holds the lift at its current position by pairing a zero-speed controller with a lock
        /// set to the current joint position, both limited to -4000..maxForce.
        /// </summary>
        void LockElevator()
        {

            liftSpeedController.Speed = 0;
            liftSpeedController.LockAtZeroSpeed = true;
            liftSpeedController.ForceRange = new RangeReal(-4000f, this.maxForce);
            liftLockController.Position = cons_lift.GetCurrentAngle(Constraint.ControllerType.Primary);
            liftLockController.ForceRange = new RangeReal(-4000f, this.maxForce);
            liftLockController.Enable = true;
            liftSpeedController.Enable = true;
        }
        void LockColumn()
        {

            columnAngleSpeedController.Enable = true;
            columnAngleSpeedController.Speed = 0f;
            columnAngleSpeedController.LockAtZeroSpeed = true;
            columnAngleSpeedController.ForceRange = new RangeReal(1e9f);
            columnAngleLockController.Enable = true;
            // The lock target is the current angle, so the column stays where it stopped.
            columnAngleLockController.Position = cons_column.GetCurrentAngle(Constraint.ControllerType.Primary);
            columnAngleLockController.ForceRange = new RangeReal(-1e9f, 1e9f);
        }
        void LockShift()
        {

            // Does nothing when no shift joint was assigned.
            if (shifter != null)
            {
                shiftSpeedController.Enable = true;
                shiftSpeedController.Speed = 0f;
                shiftSpeedController.LockAtZeroSpeed = true;
                shiftSpeedController.ForceRange = new RangeReal(1e9f);
                shiftLockController.Enable = true;
                shiftLockController.Position = cons_column.GetCurrentAngle(Constraint.ControllerType.Primary);
                shiftLockController.ForceRange = new RangeReal(-1e9f, 1e9f);
            }

        }
        void LockSide()
        {
            sideSpeedController.Enable = true;
            sideSpeedController.Speed = 0f;
            sideSpeedController.LockAtZeroSpeed = true;
            sideSpeedController.ForceRange = new RangeReal(1e9f);
            sideLockController.Enable = true;
            sideLockController.Position = cons_side.GetCurrentAngle(Constraint.ControllerType.Primary);
            sideLockController.ForceRange = new RangeReal(1e9f);
        }

        #endregion
        #region SPEED CONTROLLERS

        void SetColumnSpeed()
        {

            // Read for ToString diagnostics before the controller is reconfigured.
            currentColumnTorque = (float)columnAngleSpeedController.Native.getCurrentForce();

            /// First analyze the case the column speed command is positive. Force range is consequently (-maxTorque, maxTorque).
            if (NormalizedTiltSpeedCmd > 0.0f)
            {

                // The speed is angleSpeedLift times effectiveness whatever the command's size; the
                // lock is released so the speed controller moves the joint.
                columnAngleSpeedController.Speed = angleSpeedLift * HydraulicEffectiveness;
                columnAngleSpeedController.Native.setForceRange(new agx.RangeReal(-currentMaxTorquePerRPM, currentMaxTorquePerRPM));
                columnAngleLockController.Enable = false;
                columnAngleSpeedController.LockAtZeroSpeed = false;
            }

            else if (NormalizedTiltSpeedCmd < 0.0f)
            {
                // The reverse tilt uses the same fixed speed. Its upper torque bound, maxTorque,
                // equals the current cap because the cap is not RPM-scaled.
                columnAngleSpeedController.Speed = -angleSpeedLift * HydraulicEffectiveness;
                columnAngleSpeedController.LockAtZeroSpeed = false;
                columnAngleSpeedController.Native.setForceRange(new agx.RangeReal(-currentMaxTorquePerRPM, maxTorque));
                columnAngleLockController.Enable = false;
            }
            else
            {
                LockColumn();
            }
        }

        void SetSideSpeed()
        {
            // Commands within ±sideDeadZone lock the side shift. Outside that band only the sign
            // matters, and with the default zero dead zone any nonzero command moves it.
            if (NormalizedSideSpeedCmd > sideDeadZone)
            {
                sideSpeedController.Speed = speedSideLift * HydraulicEffectiveness;
                sideSpeedController.LockAtZeroSpeed = false;
                sideSpeedController.Native.setForceRange(new agx.RangeReal(-currentMaxForcePerRPM, currentMaxForcePerRPM));
                sideLockController.Enable = false;
            }
            else if (NormalizedSideSpeedCmd < -sideDeadZone)
            {
                sideSpeedController.Speed = -speedSideLift * HydraulicEffectiveness;
                sideSpeedController.LockAtZeroSpeed = false;
                sideSpeedController.Native.setForceRange(new agx.RangeReal(-currentMaxForcePerRPM, currentMaxForcePerRPM));
                sideLockController.Enable = false;

            }
            else
            {
                LockSide();
            }
            // The lock target follows the current side position every frame, so a later lock holds
            // where motion stopped.
            sideLockController.Position = (float)_prismaticSideShift.getAngle();
        }
        void SetShiftSpeed()
        {
            if (shifter != null)
            {
                if (NormalizedShiftSpeedCmd != 0f)
                {
                    // Unlike tilt and side, shift speed scales with the command; e.g. 0.5 gives
                    // 0.1 at the default speedShift and full effectiveness.
                    shiftSpeedController.Speed = speedShift * NormalizedShiftSpeedCmd * HydraulicEffectiveness;
                    shiftSpeedController.LockAtZeroSpeed = false;
                    shiftSpeedController.Native.setForceRange(new agx.RangeReal(-currentMaxForcePerRPM, currentMaxForcePerRPM));
                    shiftLockController.Enable = false;
                }
                else
                {
                    LockShift();
                }
                shiftLockController.Position = (float)_prismaticShift.getAngle();
            }
        }

        public override string ToString()
        {

            _sb.Clear();
            // Before Init the controllers read below are unassigned, so only a short notice is
            // returned.
            if (!_init) return "Not initialized";
            _sb.Append("-- Lifter Info ---\n");
            _sb.Append($"Normalized Lift Speed Input: {NormalizedLifterSpeedCmd:F3}\n");
            _sb.Append($"Normalized Tilt Input: {NormalizedTiltSpeedCmd:F3}\n");
            _sb.Append($"Normalized Lift Value: {this.NormalizedLiftValue:F3}\n");
            _sb.Append($"Hydraulic Effectiveness: {HydraulicEffectiveness:F3}\n");
            _sb.Append(" Lift\n");
            _sb.Append($"    Speed: {currentLiftTargetSpeed:F3}\n");
            _sb.Append($"     Lift: {LiftValue:F3}\n");
            _sb.Append(" Side\n");
            _sb.Append($"    Speed Target: {sideSpeedController.Speed:F3}\n");
            _sb.Append($"    Value: {SideShiftValue:F3}\n");
            _sb.Append(" Column Tilt\n");
            _sb.Append($"    Speed Target: {columnAngleSpeedController.Speed:F3}\n");
            _sb.Append($"     Tilt: {TiltValue:F3}\n");
            _sb.Append($"Mass Loaded: {this.MassLoaded:F3}\n");

            return _sb.ToString();
        }

        public void SetMassSteps(int liftSteps)
        {
            // Restarts the filter at 0 with the new pass count, so while it is enabled MassLoaded
            // reads 0 until that count is reached.
            _smoothing.Set(0, liftSteps);
        }

        public void SetMassEnable(bool liftEnableMassFilter)
        {
            // When disabled, Smooth returns each raw reading unchanged.
            _smoothing.Enabled = liftEnableMassFilter;
        }

        public void NotifyCollision(GameObject collisionSource, GeometryContact geometryContact, Tags[] tags)
        {
            OnForkCollision?.Invoke(collisionSource, geometryContact, tags);
        }

        public void NotifyTouchingGround(GameObject collisionSource)
        {
            // The flag is set before the event is raised, so handlers see the new state.
            IsTouchingGround = true;
            OnForkTouchingGround?.Invoke(collisionSource);
        }

        public void NotifyIsNotTouchingGround()
        {
            // The flag is cleared before the event is raised, so handlers see the new state.
            IsTouchingGround = false;
            OnForkIsNotTouchingGround?.Invoke();
        }

        public void NotifyIsPalletLoaded(GameObject loadedPallet)
        {
            OnPalletLoad?.Invoke(loadedPallet);
        }

        public void NotifyIsPalletUnloaded(GameObject unloadedPallet)
        {
            OnPalletUnload?.Invoke(unloadedPallet);
        }

        #endregion



        /// <summary>
        /// Holds a value and replaces it with a fresh reading only once StepsInSeconds passes have
        /// elapsed, each pass needing more than one second since the previous one; between
        /// replacements it returns the held value.
        /// </summary>
        private class BasicStepValueController
        {
            private float _initialValue;

            public bool Enabled;
            
            private int _currentPass;
            public int StepsInSeconds = 1;
            private float _lastTime;

            public BasicStepValueController(float initialValue, int steps)
            {
                Set(initialValue, steps);
            }

            public void Set(float initialValue, int steps)
            {
                _initialValue = initialValue;
                StepsInSeconds = steps;
                _currentPass = 0;
                _lastTime = 0;
            }

            public float Smooth(float val)
            {
                if (!Enabled) return val;

                // _lastTime starts at 0, so the first call made after one second of game time
                // counts a pass at once.
                float deltaTime = Time.time - _lastTime;
                if (deltaTime > 1)
                {
                    _currentPass++;
                    _lastTime = Time.time;
                }
                // E.g. with 2 steps: a call at 5 s counts pass 1 and returns the held value. The
                // first call after 6 s counts pass 2, stores and returns its reading, and restarts
                // at pass 0.
                if (_currentPass != StepsInSeconds)
                {
                    return _initialValue;
                }
                
                _currentPass = 0;
                _initialValue = val;

                return val;
            }
        }

        /// <summary>
        /// Serialized joint references read by Init. shifter is optional, and every shift step
        /// checks it first.
        /// </summary>
        public Constraint lifter;
        public Constraint angleLifter;
        public Constraint sideLifter;
        public Constraint shifter;

        [Header("Column Configuration")]
        [Tooltip("This object contains the extensible arms that move the physical and visual pieces of the column")]
        public GameObject columnArmsHolder;
        /// <summary>
        /// Filled by Init from columnArmsHolder; OnUpdate sets each arm's length.
        /// </summary>
        private List<ExtensibleArm> columnArms = new List<ExtensibleArm>();

        /// <summary>
        /// Lift speed chosen in setLifterSpeed; when lowering it equals speedLift.
        /// </summary>
        float effectiveSpeedLift;
        [SerializeField]
        [Header("Thresholds to tweak lifter sounds")]
        private float LowerRangeThreshold = 0.03f;
        [SerializeField]
        private float UpperRangeThreshold = 0.01f;
        public float speedLiftDamping;

        /// <summary>
        /// Null until Init; the position getters check these before reading the joints.
        /// </summary>
        Constraint cons_lift = null;
        Constraint cons_column = null;
        Constraint cons_side = null;
        Constraint cons_shift = null;

        TargetSpeedController liftSpeedController;
        TargetSpeedController columnAngleSpeedController;
        TargetSpeedController sideSpeedController;
        TargetSpeedController shiftSpeedController;

        LockController liftLockController;
        LockController columnAngleLockController;
        LockController sideLockController;
        LockController shiftLockController;

        RangeController angleRangeTiltController;

        Prismatic _prismaticLift = null;
        Prismatic _prismaticSideShift = null;
        Prismatic _prismaticShift = null;

        Hinge _hingeTilt = null;

        RangeController _liftRangeController;

        PowerTrainAGX _powerTrainAGX;

        IIgnitionController _ignitionController;

        /// <summary>
        /// Created in Init; MassLoaded, SetMassSteps and SetMassEnable all use this one instance.
        /// </summary>
        private BasicStepValueController _smoothing;
    }
}
