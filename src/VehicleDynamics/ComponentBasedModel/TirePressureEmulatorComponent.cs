/*
 * Emulates a selectable tire pressure mode and reports the warning states that go with it.
 * SetInput maps a mode to a pressure ratio on the emulator found in InjectDependencies, sets one
 * of four mode flags and passes the mode name to the physic environment service. While the system
 * is enabled, each fixed step compares absolute vehicle speed with the limit for the current mode
 * and sets InflationSpeed to 0, 1 or 2. Breakdown and repair events from the main vehicle set
 * InflationBurst to 0, 1 or 2. Init starts in Trail mode with both indicators cleared, and
 * Shutdown unhooks the breakdown events, so OnVehicleReady must have run before it.
 */
using VehicleDynamics.Components;
using VehiclePhysics;
using Zenject;
using TellaDor.Services;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics.ComponentBasedModel
{
    public class TirePressureEmulatorComponent : BaseVehicleComponent, ITirePressureEmulatorComponent
    {
        /// <summary>
        /// Default has no case in SetInput or GetExceededMaxSpeed. Selecting it stores the state
        /// and informs the environment service but leaves the pressure ratio and mode flags
        /// unchanged, and it never trips the speed check.
        /// </summary>
        public enum TirePressureType
        {
            Default,
            Road,
            Trail,
            Sand,
            Critic
        }

        #region Injections

        [Inject] private IPhysicEnvironmentService _physicEnvironmentService;

        #endregion

        #region fields

        private bool _inflationLoad;
        private bool _inflationStandBy;
        private float _inflationSpeed;
        private float _inflationBurst;
        private bool _enableSystem;
        private bool _inflationRoad;
        private bool _inflationTrail;
        private bool _inflationSand;
        private bool _inflationCritic;
        private VehiclePhysics.VehicleBase _vehicleBase;
        private IVehicleService _vehicleService;
        private IBreakdownController _breakdownController;
        private VPTirePressureEmulator _vPTirePressureEmulator;
        private TirePressureType _tirePressureState;
        /// <summary>
        /// These are the pressure ratios written to the emulator for each mode;
        /// DefaultPressureRatio is not used by SetInput.
        /// </summary>
        private const float DefaultPressureRatio = 1f;
        private const float _roadPressureRatio = 1.0f;
        private const float _trailPressureRatio = 0.7f;
        private const float _sandPressureRatio = 0.4f;
        private const float _criticPressureRatio = 0f;
        /// <summary>
        /// Speed limits in metres per second, equal to 110, 65, 30 and 10 km/h for Road, Trail,
        /// Sand and Critic.
        /// </summary>
        private const float roadMaxSpeed = 30.5556f;
        private const float trailMaxSpeed = 18.0556f;
        private const float sandMaxSpeed = 8.33333f;
        private const float criticMaxSpeed = 2.77778f;
        private float currentSpeed;
        private bool isPunctureBreakDown;
        /// <summary>
        /// The two breakdown flags are tracked separately, so repairing one still leaves the other
        /// reflected in InflationBurst.
        /// </summary>
        private bool isBlowoutLeftTireBreakDown;

        #endregion

        #region Properties
        public bool EnableSystem => _enableSystem;
        public float InflationBurst => _inflationBurst;
        public float InflationSpeed => _inflationSpeed;
        public bool InflationLoad => _inflationLoad;
        public bool InflationStandBy => _inflationStandBy;
        public bool InflationRoad => _inflationRoad;
        public bool InflationTrail => _inflationTrail;
        public bool InflationSand => _inflationSand;
        public bool InflationCritic => _inflationCritic;
        #endregion

        #region Service Lifecycle

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // The breakdown events are hooked only once the vehicle is ready, and the controller
            // is taken from the main vehicle rather than from this component's container.
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _breakdownController = _vehicleService.MainVehicle.BreakdownController;
            _breakdownController.OnBrokendown += OnBreakDown;
            _breakdownController.OnRepaired += OnBreakRepair;
        }
        #endregion

        #region Component Lifecycle
        public override void InjectDependencies(IContainer container)
        {
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            _vPTirePressureEmulator = _vehicleBase.GetComponentInChildren<VPTirePressureEmulator>();
        }

        public override void OnFixedUpdate()
        {
            // Speed is checked only while the system is enabled; disabling it leaves the last
            // InflationSpeed in place.
            if (_enableSystem && ObjectUtil.IsNotNull(_vehicleBase))
            {
                currentSpeed = EdyCommonTools.MathUtility.FastAbs(_vehicleBase.speed);
                CheckVelocity();
            }
        }
        #endregion

        #region Methods: set variables

        public override void Init()
        {
            _inflationLoad = false;
            _inflationStandBy = false;
            // Trail is set as both state and flag, but no ratio reaches the emulator until
            // SetInput runs, which SetEnableSystem triggers.
            _inflationTrail = true;
            _tirePressureState = TirePressureType.Trail;
            _inflationSpeed = 0f;
            _inflationBurst = 0f;
        }
        public override void Shutdown()
        {
            _breakdownController.OnBrokendown -= OnBreakDown;
            _breakdownController.OnRepaired -= OnBreakRepair;
        }
        public void SetEnableSystem(bool enableSystem)
        {
            _enableSystem = enableSystem;
            // Re-applies the stored mode so that enabling pushes its ratio to the emulator; when
            // disabling, SetInput returns at once.
            SetInput(_tirePressureState);
        }
        public void SetInput(TirePressureType tirePressureType)
        {
            // While the system is disabled, mode requests are dropped rather than queued.
            if (_enableSystem == false)
                return;

            _tirePressureState = tirePressureType;

            switch (tirePressureType)
            {
                case TirePressureType.Road:
                    _vPTirePressureEmulator.pressureRatio = _roadPressureRatio;
                    _inflationRoad = true;
                    _inflationTrail = false;
                    _inflationSand = false;
                    _inflationCritic = false;
                    break;
                case TirePressureType.Trail:
                    _vPTirePressureEmulator.pressureRatio = _trailPressureRatio;
                    _inflationRoad = false;
                    _inflationTrail = true;
                    _inflationSand = false;
                    _inflationCritic = false;
                    break;
                case TirePressureType.Sand:
                    _vPTirePressureEmulator.pressureRatio = _sandPressureRatio;
                    _inflationRoad = false;
                    _inflationTrail = false;
                    _inflationSand = true;
                    _inflationCritic = false;
                    break;
                case TirePressureType.Critic:
                    _vPTirePressureEmulator.pressureRatio = _criticPressureRatio;
                    _inflationRoad = false;
                    _inflationTrail = false;
                    _inflationSand = false;
                    _inflationCritic = true;
                    break;
            }

            // The environment service receives the enum name, for example "Sand".
            _physicEnvironmentService.UpdatePhysicMaterialWithPressureTire(_tirePressureState.ToString());
        }

        public void SetInflationLoad(bool load)
        {
            _inflationLoad = load;
        }
        public void SetInflationStandBy(bool standBy)
        {
            _inflationStandBy = standBy;
        }

        private void SetInflationSpeed(float state)
        {
            _inflationSpeed = state;
        }

        private void SetInflationBurst(float state)
        {
            _inflationBurst = state;
        }
        #endregion

        #region Methods: tire speed

        private void CheckVelocity()
        {
            float exceededMaxSpeed = 0f;
            float inflationSpeed = 0f;

            // Blocks the detection of over velocity when there is a blow off.
            if (_inflationBurst != 2) 
            {
                // This check is skipped while InflationBurst is 2 (blowout), which leaves
                // InflationSpeed at 0; a puncture (1) still allows it.
                exceededMaxSpeed = GetExceededMaxSpeed();

                if (exceededMaxSpeed > 0) 
                {
                    // Going over the limit gives 1, and going over the limit plus 20% gives 2. In
                    // Trail (18.06 m/s) the second threshold is about 21.67, so 20 m/s gives 1 and
                    // 22 m/s gives 2.
                    inflationSpeed = IsSpeedExceeded20Percent(exceededMaxSpeed) ? 2 : 1;
                }
            }

            if (_inflationSpeed != inflationSpeed)
                SetInflationSpeed(inflationSpeed);
        }

        /// <summary>
        /// Return a value greater than zero when the current speed exceeds the maximum speed
        /// </summary>
        private float GetExceededMaxSpeed()
        {
            // Returns the limit itself, not the amount of excess, and returns 0 when under the
            // limit or in Default mode.
            float exceededMaxSpeed = 0f;

            switch (_tirePressureState)
            {
                case TirePressureType.Road:
                    if (currentSpeed > roadMaxSpeed) exceededMaxSpeed = roadMaxSpeed;
                    break;
                case TirePressureType.Trail:
                    if (currentSpeed > trailMaxSpeed) exceededMaxSpeed = trailMaxSpeed;
                    break;
                case TirePressureType.Sand:
                    if (currentSpeed > sandMaxSpeed) exceededMaxSpeed = sandMaxSpeed;
                    break;
                case TirePressureType.Critic:
                    if (currentSpeed > criticMaxSpeed) exceededMaxSpeed = criticMaxSpeed;
                    break;
            }

            return exceededMaxSpeed;
        }

        /// <summary>
        /// Return true if current speed exceded 20% of the maximum speed for the specified tire
        /// </summary>
        /// <param name="exceededMaxSpeed"></param>
        private bool IsSpeedExceeded20Percent(float exceededMaxSpeed)
        {
            float speedExceeded20Percent = 0f;

            speedExceeded20Percent = exceededMaxSpeed + exceededMaxSpeed * 0.2f;

            return currentSpeed > speedExceeded20Percent;
        }
        #endregion

        #region Methods: update tire visual state

        private void OnBreakDown(Breakdown.Breakdown breakdown)
        {
            // Breakdowns other than a puncture or a left-tire blowout return early and leave
            // InflationBurst untouched.
            if (breakdown.Id == Breakdown.Id.Puncture)
            {
                isPunctureBreakDown = true;
            }
            else if (breakdown.Id == Breakdown.Id.BlowoutLeftTire)
            {
                isBlowoutLeftTireBreakDown = true;
            }
            else return;

            UpdateInflationBurst();
        }

        private void OnBreakRepair(Breakdown.Breakdown breakdown)
        {
            if (breakdown.Id == Breakdown.Id.Puncture)
            {
                isPunctureBreakDown = false;
            }
            else if (breakdown.Id == Breakdown.Id.BlowoutLeftTire)
            {
                isBlowoutLeftTireBreakDown = false;
            }
            else return;

            UpdateInflationBurst();
        }

        private void UpdateInflationBurst()
        {
            float inflationBurst = 0f;

            // prioridad del blow out a la pinchada 
            if (isBlowoutLeftTireBreakDown)
            {
                // With both breakdowns active the blowout wins with 2; repairing the blowout then
                // drops the value to 1 for the remaining puncture.
                inflationBurst = 2;
            }
            else if (isPunctureBreakDown)
            {
                inflationBurst = 1;
            }
            else
            {
                inflationBurst = 0;
            }

            if (_inflationBurst != inflationBurst)
                SetInflationBurst(inflationBurst);
        }

        #endregion

    }
}
