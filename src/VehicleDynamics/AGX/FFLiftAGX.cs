/*
 * Drives a forklift mast in an AGX physics simulation: on each OnUpdate it reads engine state from
 * the injected PowerTrainAGX, estimates the carried mass from the lift constraint's force, and
 * then handles lift, tilt, side shift, forward shift and, when present, the double fork. For each
 * of these it either runs the constraint's target-speed controller from a normalized command or
 * locks it where it stands. Init must run before OnUpdate, because the update path uses the
 * controllers Init fetches from the constraints. When spawning finishes, a coroutine pins every
 * axis at position zero for a while and command handling is skipped until it ends. The class also
 * exposes readouts for the joints and passes on collision, ground-contact and pallet notifications
 * raised elsewhere as events.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Assertions;
using System.Collections;

using AGXUnity;
using agxCollide;
using VehicleDynamics.Input;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// Serves as both ILifterAGX and ILifter; state flows in through the normalized command
    /// properties and Notify methods, and out through the value properties and events.
    /// </summary>
    public class FFLiftAGX : BaseVehicleComponent, ILifterAGX, ILifter
    {
        #region EXPOSED VARIABLES

        /// <summary>
        /// The update path treats cons_lift and cons_tilt as required, because setLifterSpeed,
        /// SetTiltSpeed, LockColumn and IsMoving read them without a null test. cons_side and
        /// cons_shift are skipped when null.
        /// </summary>
        public Constraint cons_lift;
        public Constraint cons_tilt;
        public Constraint cons_side;
        public Constraint cons_shift;
        /// <summary>
        /// Double-fork handling turns on only when both outer constraints are assigned. The inner
        /// pair is then used without its own check, so all four must be set together.
        /// </summary>
        public Constraint cons_side_outer_Rfork;
        public Constraint cons_side_outer_Lfork;
        public Constraint cons_side_inner_Rfork;
        public Constraint cons_side_inner_Lfork;

        /// <summary>
        /// Base lift speed. setLifterSpeed scales it by engine RPM to between one and two times
        /// this value before applying the command and HydraulicEffectiveness.
        /// </summary>
        [Header("Configuration")]
        [SerializeField]
        private float speedLift = 0.3f;
        /// <summary>
        /// Also used as the base speed for all four double-fork constraints in MoveInnerFork and
        /// MoveOuterFork.
        /// </summary>
        [SerializeField]
        private float speedSide = 0.2f;
        [SerializeField]
        private float speedShift = 0.2f;
        /// <summary>
        /// Base tilt speed in the constraint's angular units, multiplied by NormalizedTiltSpeedCmd
        /// and HydraulicEffectiveness.
        /// </summary>
        [SerializeField]
        private float speedTilt = 0.2f;
        /// <summary>
        /// This is the threshold for the lift speed controller to stop at the end of the run
        /// </summary>
        [SerializeField]
        private float endOfRunThresholdMeters = 0.005f;
        /// <summary>
        /// Tilt end-of-run margin, converted to radians before it is compared with the tilt
        /// constraint's angle. For example, 1 degree is about 0.01745 rad.
        /// </summary>
        [SerializeField]
        private float endOfRunThresholdDegrees = 1f;

        /// <summary>
        /// Full force bound for the lift drive. Lowering always gets the full value, while raising
        /// gets it scaled by normalized RPM through currentMaxForcePerRPM.
        /// </summary>
        [SerializeField]
        private float maxForce = 20000f;
        /// <summary>
        /// Margin used by setLifterSpeed: raising is allowed only if currentMaxForcePerRPM exceeds
        /// the last measured lift force times this factor. With a 10000 N load and a factor of 1.2
        /// it needs more than 12000 N, so with maxForce 20000 the normalized RPM must be above 0.6.
        /// </summary>
        [SerializeField] private float factor = 1.2f;

        /// <summary>
        /// Init sums the user mass values of these bodies into _initialForkMass, and MassLoaded
        /// subtracts that sum from the force-derived total mass. Null entries are skipped.
        /// </summary>
        [Tooltip("Rigidbodies to exclude from mass calculation")]
        public List<RigidBody> agxRigidBodyMassIgnoreList;

        /// <summary>
        /// Read only once, in Init through SetMassEnable. Changing it later has no effect unless
        /// SetMassEnable is called again.
        /// </summary>
        [Header("Mass Calculation Filter")]
        public bool EnableMassFilter;
        /// <summary>
        /// Number of one-second passes the mass filter waits before accepting a new sample. It is
        /// passed to the filter in Init and can be replaced at runtime with SetMassSteps.
        /// </summary>
        [SerializeField]
        [Range(1f, 10f)]
        public int Steps = 2;

        /// <summary>
        /// Init collects the ExtensibleArm components on this object itself, not on its children,
        /// and OnUpdate sets each arm's length to LiftValue every frame.
        /// </summary>
        [Header("Column Configuration")]
        [Tooltip("This object contains the extensible arms that move the physical and visual pieces of the column")]
        public GameObject columnArmsHolder;

        /// <summary>
        /// Set while setLifterSpeed is driving the lift and cleared by LockElevator. Both IsLifting
        /// and IsLiftActive report it.
        /// </summary>
        private Boolean lifterActive = false;

        /// <summary>
        /// Set while the side shift is driven and cleared by LockSide.
        /// </summary>
        private Boolean siderActive = false;

        /// <summary>
        /// Set while the forward shift is driven and cleared by LockShift.
        /// </summary>
        private Boolean shifterActive = false;

        /// <summary>
        /// Set while the tilt is driven and cleared by LockColumn.
        /// </summary>
        private Boolean tilterActive = false;
        #endregion

        #region RUNTIME VARIABLES
        // Controllers of constraints.
        private TargetSpeedController liftSpeedController, tiltSpeedController, sideSpeedController, shiftSpeedController;
        /// <summary>
        /// Lock controllers hold an axis at a stored position when it is idle or being trimmed. The
        /// matching speed controller is switched between driving and zero-speed holding.
        /// </summary>
        private LockController liftLockController, tiltLockController, sideLockController, shiftLockController;
        /// <summary>
        /// The Min and Max of each range controller are the travel limits that the end-of-run
        /// checks compare against.
        /// </summary>
        private RangeController liftRangeController, tiltRangeController, sideRangeController, shiftRangeController;

        /// <summary>
        /// The inner and outer, left and right fork constraints each get their own controller set.
        /// These stay null unless the matching constraint is assigned.
        /// </summary>
        private TargetSpeedController outerRForkSpeedController, outerLForkSpeedController, innerRForkSpeedController, innerLForkSpeedController;
        private LockController outerRForkLockController, outerLForkLockController, innerRForkLockController, innerLForkLockController;
        private RangeController outerRForkRangeController, outerLForkRangeController, innerRForkRangeController, innerLForkRangeController;

        /// <summary>
        /// Sample-and-hold filter applied to totalMass each update, so that MassLoaded changes only
        /// in steps.
        /// </summary>
        private BasicStepValueController _smoothing;

        private float _initialTiltAngle = 0f;
        /// <summary>
        /// Baseline mass from agxRigidBodyMassIgnoreList. It is subtracted so that MassLoaded
        /// reports only the load.
        /// </summary>
        private double _initialForkMass = 0f;

        private List<ExtensibleArm> columnArms = new List<ExtensibleArm>();

        /// <summary>
        /// Set at the end of Init. Until then ToString returns "Not initialized" instead of reading
        /// controllers that are still null.
        /// </summary>
        private bool _init;
        /// <summary>
        /// True between OnStartSpawn and OnFinishSpawn. While it is set, the engine-off branch in
        /// OnUpdate is bypassed and the axes follow their commands.
        /// </summary>
        private bool _IsSpawning;
        private bool _hasDoubleFork;
        /// <summary>
        /// True while trimToZero runs. OnUpdate then skips all axis control, so the zero-position
        /// locks set by the coroutine are not overwritten.
        /// </summary>
        private bool _isTrimming = false;

        #endregion

        #region PRIVATE_VARIABLES

        /// <summary>
        /// Reused output buffers for getLastForce in CalculateTotalMass, which avoids allocating
        /// every frame. setLifterSpeed allocates its own.
        /// </summary>
        private agx.Vec3 _cachedForceVector = new agx.Vec3();
        private agx.Vec3 _cachedTorqueVector = new agx.Vec3();

        /// <summary>
        /// Lift velocity from the previous update, used for the finite-difference acceleration in
        /// CalculateTotalMass.
        /// </summary>
        private double lifterSpeedPrev = 0.0;
        /// <summary>
        /// Mass estimate in kilograms from the lift force, after smoothing. It keeps its last value
        /// between accepted measurements.
        /// </summary>
        private double totalMass = 0.0;

        /// <summary>
        /// Restarted whenever the lift accelerates sharply. A mass reading is taken only once it
        /// has run past 250 since the last restart. Init replaces this instance.
        /// </summary>
        private agx.Timer timer = new agx.Timer(false);

        /// <summary>
        /// Reused by ToString, which clears it at the start of every call.
        /// </summary>
        private System.Text.StringBuilder _sb = new System.Text.StringBuilder();
        #endregion

        #region PROPERTIES EXPOSED FOR IO

        /// <summary>
        /// Serialized only so it can be seen in the inspector. CalculateMaxForcePerRPM overwrites
        /// it on every update.
        /// </summary>
        [Header("Outputs")]

        [SerializeField]
        private float currentMaxForcePerRPM = 0.0f;
        /// <summary>
        /// Sign selects direction (positive raises) and magnitude scales the lift target speed.
        /// Nothing here clamps it, and zero makes setLifterSpeed lock the lift.
        /// </summary>
        public float NormalizedLifterSpeedCmd
        {
            get; set;
        }
        public float NormalizedTiltSpeedCmd
        {
            get; set;
        }
        public float NormalizedSideSpeedCmd
        {
            get; set;
        }
        public float NormalizedShiftSpeedCmd
        {
            get; set;
        }
        /// <summary>
        /// One command drives both fork pairs. SetDoubleForkSpeed decides whether the inner pair or
        /// the outer pair moves.
        /// </summary>
        public float NormalizedOpenForkSpeedCmd
        {
            get; set;
        }
        /// <summary>
        /// Common multiplier on every axis's target speed. Init sets it to 1.
        /// </summary>
        public float HydraulicEffectiveness
        {
            get; set;
        }
        /// <summary>
        /// Current lift speed divided by the base speed. Because the RPM scaling can double the
        /// lift speed, this can go above 1: for example, 0.45 / 0.3 gives 1.5.
        /// </summary>
        public float NormalizedLiftSpeed
        {
            get
            {
                if (cons_lift != null)
                {
                    return cons_lift.GetCurrentSpeed(Constraint.ControllerType.Primary) / speedLift;
                }

                return 0f;
            }
        }
        /// <summary>
        /// Lift position as a fraction of the range maximum, clamped to 0..1. For example, a lift
        /// of 1.2 with a Max of 3 gives 0.4. The range controller is read straight from cons_lift.
        /// </summary>
        public float NormalizedLiftValue
        {
            get => Mathf.Clamp01(LiftValue / cons_lift.GetController<RangeController>(Constraint.ControllerType.Primary).Range.Max);
        }
        /// <summary>
        /// For the prismatic lift the constraint's "angle" is its linear position, which is why the
        /// meter thresholds are compared against it. The value is rounded to two decimals, and 0 is
        /// returned when no lift constraint is assigned.
        /// </summary>
        public float LiftValue
        {
            get
            {
                if (cons_lift != null)
                {
                    return (float)Math.Round(cons_lift.GetCurrentAngle(Constraint.ControllerType.Primary), 2);
                }

                return 0f;
            }
        }
        /// <summary>
        /// Side-shift position rounded to two decimals, or 0 when there is no side constraint.
        /// </summary>
        public float SideShiftValue
        {
            get
            {
                if (cons_side != null)
                {
                    return (float)Math.Round(cons_side.GetCurrentAngle(Constraint.ControllerType.Primary), 2);
                }
                return 0f;
            }
        }
        /// <summary>
        /// Tilt angle converted from radians to degrees and rounded to two decimals.
        /// </summary>
        public float TiltValue
        {
            get
            {
                if (cons_tilt != null)
                {
                    return (float)Math.Round(agx.agxSWIG.radiansToDegrees(cons_tilt.GetCurrentAngle(Constraint.ControllerType.Primary)), 2);
                }
                return 0f;
            }
        }
        /// <summary>
        /// Forward-shift position rounded to two decimals, or 0 when there is no shift constraint.
        /// </summary>
        public float ForwardShiftValue
        {
            get
            {
                if (cons_shift != null)
                {
                    return (float)Math.Round(cons_shift.GetCurrentAngle(Constraint.ControllerType.Primary), 2);
                }
                return 0f;
            }
        }
        /// <summary>
        /// Rounded load without the baseline, clamped so it is never negative. For example,
        /// totalMass 1250 minus a baseline of 250 gives 1000, and a total below the baseline gives
        /// 0.
        /// </summary>
        public float MassLoaded
        {
            get
            {
                if (cons_lift != null)
                {
                    return Mathf.Clamp(Mathf.Round((float)(totalMass - _initialForkMass)), 0f, float.MaxValue);
                }
                return 0f;
            }
        }

        /// <summary>
        /// Set true by NotifyTouchingGround and false by NotifyIsNotTouchingGround.
        /// </summary>
        public bool IsTouchingGround { get; private set; }

        public event ForkCollision OnForkCollision;
        public event ForkTouchingGround OnForkTouchingGround;
        public event ForkUp OnForkIsNotTouchingGround;

        /// <summary>
        /// True only when engineOn is true and lift, tilt, side or shift has a nonzero current
        /// speed. The double-fork constraints are not considered, and any exact nonzero speed
        /// counts.
        /// </summary>
        public bool IsMoving
        {
            get => (cons_lift.GetCurrentSpeed(Constraint.ControllerType.Primary) != 0f || (cons_side != null && cons_side.GetCurrentSpeed(Constraint.ControllerType.Primary) != 0f) || cons_tilt.GetCurrentSpeed(Constraint.ControllerType.Primary) != 0f || (cons_shift != null && cons_shift.GetCurrentSpeed(Constraint.ControllerType.Primary) != 0f)) && engineOn;
        }
        public bool IsLifting
        {
            get => lifterActive;
        }
        public bool IsLiftActive
        {
            get => lifterActive;
        }
        public bool IsSideActive
        {
            get => siderActive;
        }
        public bool IsTiltActive
        {
            get => tilterActive;
        }
        public bool IsShiftActive
        {
            get => shifterActive;
        }

        /// <summary>
        /// Force available for raising at the current engine speed. For example, 20000 N at
        /// normalized RPM 0.5 gives 10000 N.
        /// </summary>
        private void CalculateMaxForcePerRPM()
        {
            currentMaxForcePerRPM = maxForce * engineNormalizedRPM;
        }
        /// <summary>
        /// Estimates the mass carried by the lift from the constraint's vertical force, measured
        /// only after the lift has stopped accelerating sharply for a while. Each result passes
        /// through _smoothing.
        /// </summary>
        private void CalculateTotalMass()
        {
            double vel = 0f;
            // Reads the lift's velocity from the native speed controller along its first degree of
            // freedom.
            liftSpeedController.Native.getVelocity(ref vel, 0);
            // Finite difference over the fixed step. For example, going from 0.0 to 0.3 over 0.02
            // s gives 15, which restarts the timer.
            double acceleration = (vel - lifterSpeedPrev) / Time.fixedDeltaTime;

            // Any acceleration of magnitude above 1 restarts the settle timer. During motion,
            // dynamic forces would otherwise be read as mass.
            if (acceleration > 1.0f || acceleration < -1.0f)
            {
                timer.reset(true);
            }

            // Until the timer passes 250, totalMass is not remeasured and only the smoothing step
            // below runs.
            if (timer.getTime() > 250.0f)
            {
                // Reading this force depends on setEnableComputeForces, which Init turns on for
                // cons_lift. Dividing the vertical force by agx's gravity constant and flooring it
                // gives kilograms: for example, 4905 N becomes 500 at g ≈ 9.81.
                if (cons_lift.Native.getLastForce(0, ref _cachedForceVector, ref _cachedTorqueVector))
                {
                    totalMass = Math.Floor(_cachedForceVector.y / agx.agxSWIG.GRAVITY_ACCELERATION);
                }
                else
                {
                    // When no force is available, the estimate falls to zero instead of keeping a
                    // stale value.
                    totalMass = 0f;
                }
            }

            // If the filter is disabled, the value passes through unchanged. Otherwise the
            // previously held mass may be returned in place of the new one.
            totalMass = _smoothing.Smooth((float)totalMass);
            lifterSpeedPrev = vel;
        }
        #endregion

        #region EXECUTION FUNCTIONS
        /// <summary>
        /// Supplied by InjectDependencies, and the source of engineOn and engineNormalizedRPM.
        /// </summary>
        private PowerTrainAGX _powerTrainAGX;

        /// <summary>
        /// Refreshes the engine state once per update. If there is no power train, engineOn keeps
        /// its default true and RPM stays 0, which leaves currentMaxForcePerRPM at 0. For example,
        /// 1500 / 3000 RPM gives 0.5.
        /// </summary>
        private void updateInputs()
        {
            if (_powerTrainAGX)
            {
                engineOn = _powerTrainAGX.IsWorking();
                engineNormalizedRPM = _powerTrainAGX.Rpm() / _powerTrainAGX.MaxRpm;
            }
        }

        /// <summary>
        /// Defaults to true, so without a power train the axes remain controllable.
        /// </summary>
        private bool engineOn = true;
        private float engineNormalizedRPM = 0f;

        /// <summary>
        /// Fetches the primary controllers of each assigned constraint and sets up the mass
        /// baseline and filter. It sets _init last, so ToString works only after everything else is
        /// ready.
        /// </summary>
        public override void Init()
        {
            // Column
            if (cons_lift)
            {
                liftSpeedController = cons_lift.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);
                liftLockController = cons_lift.GetController<LockController>(Constraint.ControllerType.Primary);
                liftRangeController = cons_lift.GetController<RangeController>(Constraint.ControllerType.Primary);
                // Enables force computation on the lift, which the getLastForce calls in
                // CalculateTotalMass and setLifterSpeed rely on.
                cons_lift.Native.setEnableComputeForces(true);
            }
            // Fork Setup
            if (cons_side)
            {
                sideSpeedController = cons_side.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);
                sideLockController = cons_side.GetController<LockController>(Constraint.ControllerType.Primary);
                sideRangeController = cons_side.GetController<RangeController>(Constraint.ControllerType.Primary);
            }
            if (cons_tilt)
            {
                tiltSpeedController = cons_tilt.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);
                tiltLockController = cons_tilt.GetController<LockController>(Constraint.ControllerType.Primary);
                tiltRangeController = cons_tilt.GetController<RangeController>(Constraint.ControllerType.Primary);
            }
            if (cons_shift)
            {
                shiftSpeedController = cons_shift.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);
                shiftLockController = cons_shift.GetController<LockController>(Constraint.ControllerType.Primary);
                shiftRangeController = cons_shift.GetController<RangeController>(Constraint.ControllerType.Primary);
            }

            if (cons_side_inner_Lfork)
            {
                innerLForkSpeedController = cons_side_inner_Lfork.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);
                innerLForkLockController = cons_side_inner_Lfork.GetController<LockController>(Constraint.ControllerType.Primary);
                innerLForkRangeController = cons_side_inner_Lfork.GetController<RangeController>(Constraint.ControllerType.Primary);
            }
            if (cons_side_inner_Rfork)
            {
                innerRForkSpeedController = cons_side_inner_Rfork.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);
                innerRForkLockController = cons_side_inner_Rfork.GetController<LockController>(Constraint.ControllerType.Primary);
                innerRForkRangeController = cons_side_inner_Rfork.GetController<RangeController>(Constraint.ControllerType.Primary);
            }
            if (cons_side_outer_Lfork)
            {
                outerLForkSpeedController = cons_side_outer_Lfork.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);
                outerLForkLockController = cons_side_outer_Lfork.GetController<LockController>(Constraint.ControllerType.Primary);
                outerLForkRangeController = cons_side_outer_Lfork.GetController<RangeController>(Constraint.ControllerType.Primary);
            }
            if (cons_side_outer_Rfork)
            {
                outerRForkSpeedController = cons_side_outer_Rfork.GetController<TargetSpeedController>(Constraint.ControllerType.Primary);
                outerRForkLockController = cons_side_outer_Rfork.GetController<LockController>(Constraint.ControllerType.Primary);
                outerRForkRangeController = cons_side_outer_Rfork.GetController<RangeController>(Constraint.ControllerType.Primary);
            }

            // Only the outer pair is tested. SetDoubleForkSpeed and LockDoubleFork then also use
            // the inner controllers.
            _hasDoubleFork = cons_side_outer_Lfork && cons_side_outer_Rfork;

            // Column arms
            if (columnArmsHolder != null)
            {
                // GetComponents searches only the holder object itself.
                foreach (var arm in columnArmsHolder.GetComponents<ExtensibleArm>())
                    columnArms.Add(arm);
            }

            // The filter starts holding 0, so MassLoaded reads 0 until its first accepted sample.
            _smoothing = new BasicStepValueController(0, Steps);
            SetMassEnable(EnableMassFilter);

            //Get Mass of initial configuration
            _initialForkMass = 0;
            // Sums the configured bodies' masses into the baseline that MassLoaded subtracts.
            if (agxRigidBodyMassIgnoreList != null)
            {
                foreach (var rb in agxRigidBodyMassIgnoreList)
                    if (rb != null)
                        _initialForkMass += rb.MassProperties.Mass.UserValue;
            }

            // A fresh, not-started timer, so measuring does not begin until the first sharp
            // acceleration restarts it.
            timer = new agx.Timer(false);

            // Starts at full effect; outside code can lower it to slow every axis.
            HydraulicEffectiveness = 1.0f;

            SaveRanges();
            _init = true;
        }
        /// <summary>
        /// Asserts that a PowerTrainAGX exists in the container, since lift speed scaling reads its
        /// Rpm and MinRpm without a null test.
        /// </summary>
        public override void InjectDependencies(IContainer container)
        {
            _powerTrainAGX = container.GetVehicleComponent<PowerTrainAGX>();
            Assert.IsNotNull(_powerTrainAGX, "PowerTrainAGX component is not present");
        }
        /// <summary>
        /// Runs in order: engine inputs first, because both the force limit and the control
        /// branches depend on them. Mass is estimated every frame, even while trimming. Column arm
        /// lengths follow LiftValue at the end.
        /// </summary>
        public override void OnUpdate()
        {
            updateInputs();

            CalculateMaxForcePerRPM();
            CalculateTotalMass();

            // Lift Control
            if (!_isTrimming)
            {
                // With the engine off, outside spawning, every axis is locked where it is and
                // commands are ignored.
                if (!engineOn && !_IsSpawning)
                {
                    LockElevator();
                    LockColumn();
                    LockSide();
                    LockShift();
                    if (_hasDoubleFork)
                        LockDoubleFork();
                }
                else
                {
                    // Lifter Controller
                    setLifterSpeed();

                    // Column Controller
                    SetTiltSpeed();

                    // Fork Side Shift Controller
                    SetSideSpeed();

                    // Fork Forward Controller
                    SetShiftSpeed();

                    // Double Fork Side Shift Controller
                    if (_hasDoubleFork)
                        SetDoubleForkSpeed();
                }
            }

            // Column Movement
            foreach (ExtensibleArm columnArm in columnArms)
                columnArm.ArmLength = LiftValue;
        }
        /// <summary>
        /// Marks the spawning window so OnUpdate keeps following commands even if the engine
        /// reports off.
        /// </summary>
        public override void OnStartSpawn()
        {
            _IsSpawning = true;
        }
        public override void OnFinishSpawn()
        {
            _IsSpawning = false;
            // After spawning, every axis is pinned at position zero for the default one second
            // before normal control resumes.
            var routine = trimToZero();
            StartCoroutine(routine);
        }
        /// <summary>
        /// For each assigned constraint, disables the speed controller and enables the lock
        /// controller at position 0, which drives the joint to its zero position. It then waits
        /// _trimTime seconds of scaled game time and clears _isTrimming. The locks stay enabled
        /// until the next control or lock call changes them.
        /// </summary>
        private IEnumerator trimToZero(float _trimTime = 1)
        {
            _isTrimming = true;

            if (cons_lift)
            {
                liftSpeedController.Enable = false;
                liftSpeedController.LockAtZeroSpeed = false;
                liftLockController.Enable = true;
                liftLockController.Position = 0f;
            }

            if (cons_side)
            {
                sideSpeedController.Enable = false;
                sideSpeedController.LockAtZeroSpeed = false;
                sideLockController.Enable = true;
                sideLockController.Position = 0f;
            }

            if (cons_tilt)
            {
                tiltSpeedController.Enable = false;
                tiltSpeedController.LockAtZeroSpeed = false;
                tiltLockController.Enable = true;
                tiltLockController.Position = 0f;
            }

            if (cons_shift)
            {
                shiftSpeedController.Enable = false;
                shiftSpeedController.LockAtZeroSpeed = false;
                shiftLockController.Enable = true;
                shiftLockController.Position = 0f;
            }

            if (cons_side_inner_Lfork)
            {
                innerLForkSpeedController.Enable = false;
                innerLForkSpeedController.LockAtZeroSpeed = false;
                innerLForkLockController.Enable = true;
                innerLForkLockController.Position = 0f;
            }

            if (cons_side_inner_Rfork)
            {
                innerRForkSpeedController.Enable = false;
                innerRForkSpeedController.LockAtZeroSpeed = false;
                innerRForkLockController.Enable = true;
                innerRForkLockController.Position = 0f;
            }

            if (cons_side_outer_Lfork)
            {
                outerLForkSpeedController.Enable = false;
                outerLForkSpeedController.LockAtZeroSpeed = false;
                outerLForkLockController.Enable = true;
                outerLForkLockController.Position = 0f;
            }

            if (cons_side_outer_Rfork)
            {
                outerRForkSpeedController.Enable = false;
                outerRForkSpeedController.LockAtZeroSpeed = false;
                outerRForkLockController.Enable = true;
                outerRForkLockController.Position = 0f;
            }
            // While the coroutine waits, OnUpdate skips all control because _isTrimming is still
            // true.
            yield return new WaitForSeconds(_trimTime);
            _isTrimming = false;
        }


        /// <summary>
        /// Drives or locks the lift. A nonzero command moves it unless it is within
        /// endOfRunThresholdMeters of the limit in that direction. Raising is additionally gated by
        /// available engine force, and the force range is capped for raising.
        /// </summary>
        private void setLifterSpeed()
        {
            // Check if the lifter is at the end of the run, so we can stop the controller
            Boolean maxLiftReached = cons_lift.GetCurrentAngle(Constraint.ControllerType.Primary) > (liftRangeController.Range.Max - endOfRunThresholdMeters);
            Boolean minLiftReached = cons_lift.GetCurrentAngle(Constraint.ControllerType.Primary) < (liftRangeController.Range.Min + endOfRunThresholdMeters);

            agx.Vec3 forceVector = new agx.Vec3();
            agx.Vec3 torqueVector = new agx.Vec3();
            // The last vertical lift force is used to check whether the current load can be raised
            // with the available engine force.
            cons_lift.Native.getLastForce(0, ref forceVector, ref torqueVector);
            float currentForceNewtons = (float)forceVector.y;

            // For example, currentMaxForcePerRPM 10000 N against a measured 9000 N times 1.2,
            // which is 10800 N, gives false, so raising locks the lift instead.
            Boolean hasEnoughForngePower = currentMaxForcePerRPM > currentForceNewtons * factor;

            // A zero command or a command toward a limit already reached goes to the else branch
            // and locks the lift at its current position.
            if (engineOn && ((NormalizedLifterSpeedCmd > 0.0f && !maxLiftReached) || (NormalizedLifterSpeedCmd < 0f && !minLiftReached)))
            {
                liftLockController.Enable = false;
                liftSpeedController.Enable = true;
                liftSpeedController.LockAtZeroSpeed = false;

                // Scale Lift Movement with Engine
                float targetSpeedLift = Mathf.Clamp(speedLift * _powerTrainAGX.Rpm() / _powerTrainAGX.MinRpm, speedLift, 2 * speedLift);

                // The engine-scaled speed lies between speedLift and twice speedLift. For example,
                // speedLift 0.3 at Rpm 1800 over MinRpm 900 gives 0.6, and with a command of 0.5
                // and effectiveness 1 the target is 0.3.
                liftSpeedController.Speed = NormalizedLifterSpeedCmd * targetSpeedLift * HydraulicEffectiveness;

                // Only raising is capped by engine RPM. Lowering gets the full maxForce bound, and
                // in both cases the lower bound is -4000.
                if (NormalizedLifterSpeedCmd > 0.0f)
                {
                    if (hasEnoughForngePower)
                        liftSpeedController.ForceRange = new RangeReal(-4000f, currentMaxForcePerRPM);
                    else
                    {
                        LockElevator();
                    }
                }
                else
                    liftSpeedController.ForceRange = new RangeReal(-4000f, maxForce);

                lifterActive = true;
            }
            else
            {
                LockElevator();
            }
        }

        /// <summary>
        /// Same drive-or-lock rule for tilt, with the degree threshold converted to radians. Unlike
        /// the lift, the speed controller's Enable is not set here and stays as LockColumn left it.
        /// </summary>
        private void SetTiltSpeed()
        {
            // Check if the lifter is at the end of the run, so we can stop the controller
            Boolean maxTiltReached = cons_tilt.GetCurrentAngle(Constraint.ControllerType.Primary) > (tiltRangeController.Range.Max - agx.agxSWIG.degreesToRadians(endOfRunThresholdDegrees));
            Boolean minTiltReached = cons_tilt.GetCurrentAngle(Constraint.ControllerType.Primary) < (tiltRangeController.Range.Min + agx.agxSWIG.degreesToRadians(endOfRunThresholdDegrees));

            if (engineOn && ((NormalizedTiltSpeedCmd > 0.0f && !maxTiltReached) || (NormalizedTiltSpeedCmd < 0f && !minTiltReached)))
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

        /// <summary>
        /// Returns at once when there is no side constraint. Otherwise it drives or locks the side
        /// shift using the meter threshold.
        /// </summary>
        private void SetSideSpeed()
        {
            if (cons_side == null)
                return;
            // Check if the lifter is at the end of the run, so we can stop the controller
            Boolean maxSideReached = cons_side.GetCurrentAngle(Constraint.ControllerType.Primary) > (sideRangeController.Range.Max - endOfRunThresholdMeters);
            Boolean minSideReached = cons_side.GetCurrentAngle(Constraint.ControllerType.Primary) < (sideRangeController.Range.Min + endOfRunThresholdMeters);

            if (engineOn && ((NormalizedSideSpeedCmd > 0.0f && !maxSideReached) || (NormalizedSideSpeedCmd < 0f && !minSideReached)))
            {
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

        /// <summary>
        /// Moves the inner fork pair first and the outer pair only after both inner forks are near
        /// the limit in the commanded direction. A limit counts as reached only when both left and
        /// right are past it. Once both pairs are at the limit, or the command is zero, all four
        /// are locked. A pair not touched in a call keeps its previous controller state.
        /// </summary>
        private void SetDoubleForkSpeed()
        {
            // Check if the lifter is at the end of the run, so we can stop the controller
            Boolean maxInnerReached = (cons_side_inner_Lfork.GetCurrentAngle(Constraint.ControllerType.Primary) > (innerLForkRangeController.Range.Max - endOfRunThresholdMeters)) && (cons_side_inner_Rfork.GetCurrentAngle(Constraint.ControllerType.Primary) > (innerRForkRangeController.Range.Max - endOfRunThresholdMeters));
            Boolean minInnerReached = (cons_side_inner_Lfork.GetCurrentAngle(Constraint.ControllerType.Primary) < (innerLForkRangeController.Range.Min + endOfRunThresholdMeters)) && (cons_side_inner_Rfork.GetCurrentAngle(Constraint.ControllerType.Primary) < (innerRForkRangeController.Range.Min + endOfRunThresholdMeters));

            Boolean maxOuterReached = (cons_side_outer_Lfork.GetCurrentAngle(Constraint.ControllerType.Primary) > (outerLForkRangeController.Range.Max - endOfRunThresholdMeters)) && (cons_side_outer_Rfork.GetCurrentAngle(Constraint.ControllerType.Primary) > (outerRForkRangeController.Range.Max - endOfRunThresholdMeters));
            Boolean minOuterReached = (cons_side_outer_Lfork.GetCurrentAngle(Constraint.ControllerType.Primary) < (outerLForkRangeController.Range.Min + endOfRunThresholdMeters)) && (cons_side_outer_Rfork.GetCurrentAngle(Constraint.ControllerType.Primary) < (outerRForkRangeController.Range.Min + endOfRunThresholdMeters));

            if (engineOn && NormalizedOpenForkSpeedCmd != 0)
            {
                if ((NormalizedOpenForkSpeedCmd > 0.0f && !maxInnerReached) || (NormalizedOpenForkSpeedCmd < 0f && !minInnerReached))
                {
                    MoveInnerFork();
                }

                // The outer pair starts in the same update where the inner pair reports its limit,
                // so the two pairs do not move at the same time.
                if ((NormalizedOpenForkSpeedCmd > 0.0f && maxInnerReached && !maxOuterReached) || (NormalizedOpenForkSpeedCmd < 0f && minInnerReached && !minOuterReached))
                {
                    MoveOuterFork();
                }

                if ((minInnerReached && minOuterReached && NormalizedOpenForkSpeedCmd < 0f) || (maxInnerReached && maxOuterReached && NormalizedOpenForkSpeedCmd > 0f))
                {
                    LockDoubleFork();
                }
            }
            else
            {
                LockDoubleFork();
            }
        }

        /// <summary>
        /// Gives both inner constraints the same signed speed and releases their locks.
        /// </summary>
        private void MoveInnerFork()
        {
            innerLForkSpeedController.Speed = speedSide * NormalizedOpenForkSpeedCmd * HydraulicEffectiveness;
            innerLForkSpeedController.LockAtZeroSpeed = false;
            innerLForkLockController.Enable = false;

            innerRForkSpeedController.Speed = speedSide * NormalizedOpenForkSpeedCmd * HydraulicEffectiveness;
            innerRForkSpeedController.LockAtZeroSpeed = false;
            innerRForkLockController.Enable = false;
        }

        /// <summary>
        /// Gives both outer constraints the same signed speed and releases their locks.
        /// </summary>
        private void MoveOuterFork()
        {
            outerLForkSpeedController.Speed = speedSide * NormalizedOpenForkSpeedCmd * HydraulicEffectiveness;
            outerLForkSpeedController.LockAtZeroSpeed = false;
            outerLForkLockController.Enable = false;

            outerRForkSpeedController.Speed = speedSide * NormalizedOpenForkSpeedCmd * HydraulicEffectiveness;
            outerRForkSpeedController.LockAtZeroSpeed = false;
            outerRForkLockController.Enable = false;
        }

        /// <summary>
        /// Drives or locks the forward shift with the meter threshold, and does nothing when there
        /// is no shift constraint.
        /// </summary>
        private void SetShiftSpeed()
        {
            if (cons_shift != null)
            {
                // Check if the lifter is at the end of the run, so we can stop the controller
                Boolean maxShiftReached = cons_shift.GetCurrentAngle(Constraint.ControllerType.Primary) > (shiftRangeController.Range.Max - endOfRunThresholdMeters);
                Boolean minShiftReached = cons_shift.GetCurrentAngle(Constraint.ControllerType.Primary) < (shiftRangeController.Range.Min + endOfRunThresholdMeters);

                if (engineOn && ((NormalizedShiftSpeedCmd > 0.0f && !maxShiftReached) || (NormalizedShiftSpeedCmd < 0f && !minShiftReached)))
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
        /// Holds the lift where it is now: the lock position is captured from the current position,
        /// and the speed controller stays enabled at zero with LockAtZeroSpeed, so both hold
        /// together.
        /// </summary>
        private void LockElevator()
        {
            liftSpeedController.Speed = 0.0f;
            liftSpeedController.LockAtZeroSpeed = true;
            liftLockController.Position = cons_lift.GetCurrentAngle(Constraint.ControllerType.Primary);
            liftLockController.Enable = true;
            liftSpeedController.Enable = true;
            lifterActive = false;
        }

        /// <summary>
        /// Holds the tilt at its current angle using both the zero-speed controller and the lock
        /// controller.
        /// </summary>
        private void LockColumn()
        {
            tiltSpeedController.Enable = true;
            tiltSpeedController.Speed = 0.0f;
            tiltSpeedController.LockAtZeroSpeed = true;
            tiltLockController.Enable = true;
            tiltLockController.Position = cons_tilt.GetCurrentAngle(Constraint.ControllerType.Primary);
            tilterActive = false;
        }

        /// <summary>
        /// Holds the side shift at its current position, and does nothing when there is no side
        /// constraint.
        /// </summary>
        private void LockSide()
        {
            if (cons_side != null)
            {
                sideSpeedController.Enable = true;
                sideSpeedController.Speed = 0.0f;
                sideSpeedController.LockAtZeroSpeed = true;
                sideLockController.Enable = true;
                sideLockController.Position = cons_side.GetCurrentAngle(Constraint.ControllerType.Primary);
                siderActive = false;
            }
        }

        /// <summary>
        /// Holds the forward shift at its current position, and does nothing when there is no shift
        /// constraint.
        /// </summary>
        private void LockShift()
        {
            if (cons_shift != null)
            {
                shiftSpeedController.Enable = true;
                shiftSpeedController.Speed = 0.0f;
                shiftSpeedController.LockAtZeroSpeed = true;
                shiftLockController.Enable = true;
                shiftLockController.Position = cons_shift.GetCurrentAngle(Constraint.ControllerType.Primary);
                shifterActive = false;
            }
        }

        /// <summary>
        /// Holds all four fork constraints at their current positions, so every fork constraint and
        /// its controllers must be present.
        /// </summary>
        private void LockDoubleFork()
        {
            outerLForkSpeedController.Enable = true;
            outerLForkSpeedController.Speed = 0.0f;
            outerLForkSpeedController.LockAtZeroSpeed = true;
            outerLForkLockController.Enable = true;
            outerLForkLockController.Position = cons_side_outer_Lfork.GetCurrentAngle(Constraint.ControllerType.Primary);

            outerRForkSpeedController.Enable = true;
            outerRForkSpeedController.Speed = 0.0f;
            outerRForkSpeedController.LockAtZeroSpeed = true;
            outerRForkLockController.Enable = true;
            outerRForkLockController.Position = cons_side_outer_Rfork.GetCurrentAngle(Constraint.ControllerType.Primary);

            innerLForkSpeedController.Enable = true;
            innerLForkSpeedController.Speed = 0.0f;
            innerLForkSpeedController.LockAtZeroSpeed = true;
            innerLForkLockController.Enable = true;
            innerLForkLockController.Position = cons_side_inner_Lfork.GetCurrentAngle(Constraint.ControllerType.Primary);

            innerRForkSpeedController.Enable = true;
            innerRForkSpeedController.Speed = 0.0f;
            innerRForkSpeedController.LockAtZeroSpeed = true;
            innerRForkLockController.Enable = true;
            innerRForkLockController.Position = cons_side_inner_Rfork.GetCurrentAngle(Constraint.ControllerType.Primary);
        }

        /// <summary>
        /// Builds a multi-line debug report of the commands, speed targets, joint values and loaded
        /// mass, reusing _sb.
        /// </summary>
        public override string ToString()
        {
            _sb.Clear();

            if (!_init) return "Not initialized";

            _sb.Append("-- Lifter Info ---\n");

            // Inputs
            _sb.Append(string.Format("Normalized Lift Speed Input: {0:F3}\n", NormalizedLifterSpeedCmd));
            _sb.Append(string.Format("Normalized Tilt Speed Input: {0:F3}\n", NormalizedTiltSpeedCmd));
            _sb.Append(string.Format("Normalized Shift Speed Input: {0:F3}\n", NormalizedShiftSpeedCmd));
            _sb.Append(string.Format("Normalized Side Speed Input: {0:F3}\n", NormalizedSideSpeedCmd));

            // Value
            _sb.Append(string.Format("Normalized Lift Value: {0:F3}\n", NormalizedLiftValue));

            // Values
            _sb.Append(string.Format("Hydraulic Effectiveness: {0:F3}\n", HydraulicEffectiveness));

            _sb.Append(" Lift\n");
            _sb.Append(string.Format("    Speed: {0:F3}\n", liftSpeedController.Speed));
            _sb.Append(string.Format("     Lift: {0:F3}\n", LiftValue));
            _sb.Append(" Side\n");
            _sb.Append(string.Format("    Speed Target: {0:F3}\n", sideSpeedController.Speed));
            _sb.Append(string.Format("    Value: {0:F3}\n", SideShiftValue));
            _sb.Append(" Tilt\n");
            _sb.Append(string.Format("    Speed Target: {0:F3}\n", tiltSpeedController.Speed));
            _sb.Append(string.Format("     Tilt: {0:F3}\n", TiltValue));
            _sb.Append(" Shift\n");
            _sb.Append(string.Format("    Speed Target: {0:F3}\n", shiftSpeedController.Speed));
            _sb.Append(string.Format("     Shift: {0:F3}\n", ForwardShiftValue));

            _sb.Append(string.Format("Mass Loaded: {0:F3}\n", MassLoaded));

            return _sb.ToString();
        }

        /// <summary>
        /// Also resets the held value to 0 and the pass count, so MassLoaded reads 0 until the new
        /// number of passes has gone by.
        /// </summary>
        public void SetMassSteps(int liftSteps)
        {
            _smoothing.Set(0, liftSteps);
        }

        /// <summary>
        /// When disabled, totalMass follows the raw measurement on every update.
        /// </summary>
        public void SetMassEnable(bool liftEnableMassFilter)
        {
            _smoothing.Enabled = liftEnableMassFilter;
        }

        /// <summary>
        /// Passes a collision detected elsewhere to subscribers, if there are any.
        /// </summary>
        public void NotifyCollision(GameObject collisionSource, GeometryContact geometryContact, Tags[] tags)
        {
            OnForkCollision?.Invoke(collisionSource, geometryContact, tags);
        }

        /// <summary>
        /// Records ground contact before raising the event, so handlers see IsTouchingGround as
        /// true.
        /// </summary>
        public void NotifyTouchingGround(GameObject collisionSource)
        {
            IsTouchingGround = true;
            OnForkTouchingGround?.Invoke(collisionSource);
        }

        /// <summary>
        /// Clears ground contact before raising the event.
        /// </summary>
        public void NotifyIsNotTouchingGround()
        {
            IsTouchingGround = false;
            OnForkIsNotTouchingGround?.Invoke();
        }

        public void SetForkSeparation(int _index)
            {

            }

        public void SetSideLocked(bool b)
        {

        }

        public void LockAnyMovement(bool islock)
        {
 
        }

        private void SaveRanges()
        {
            
        }

        #endregion

        #region UTILITIES
        /// <summary>
        /// Sample-and-hold filter: it returns the stored value until StepsInSeconds gaps of more
        /// than one second have been counted, then stores and returns the new input.
        /// </summary>
        private class BasicStepValueController
        {
            private float _initialValue;
            public bool Enabled;
            /// <summary>
            /// With 0, the pass count starts out equal to it, so the first call stores its input
            /// and every call passes through. With 2, a new value is accepted on the call that
            /// counts the second one-second gap.
            /// </summary>
            public int StepsInSeconds = 1;
            private int _currentPass;
            /// <summary>
            /// Game time of the last counted pass. It starts at 0, so the first call after one
            /// second of game time counts a pass.
            /// </summary>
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

            /// <summary>
            /// A pass is counted only when more than one second has gone by since the last counted
            /// pass, however many times this is called in between.
            /// </summary>
            public float Smooth(float val)
            {
                if (!Enabled) return val;
                var deltaT = Time.time - _lastTime;
                if (deltaT > 1)
                {
                    _currentPass++;
                    _lastTime = Time.time;
                }

                // Between accepted samples the previous value is returned and the incoming one is
                // discarded.
                if (_currentPass != StepsInSeconds) return _initialValue;
                _currentPass = 0;
                _initialValue = val;
                return val;
            }
        }
        #endregion

        // Events for External classes 
        public event OnPalletLoad OnPalletLoad;
        /// <summary>
        /// Load and unload notifications from other components are relayed to subscribers through
        /// these events.
        /// </summary>
        public event OnPalletUnload OnPalletUnload;

        /// <summary>
        /// Raises OnPalletLoad with the pallet, if there are subscribers.
        /// </summary>
        public void NotifyIsPalletLoaded(GameObject loadedPallet)
        {
            OnPalletLoad?.Invoke(loadedPallet);
        }

        /// <summary>
        /// Raises OnPalletUnload with the pallet, if there are subscribers.
        /// </summary>
        public void NotifyIsPalletUnloaded(GameObject unloadedPallet)
        {
            OnPalletUnload?.Invoke(unloadedPallet);
        }
    }
}
