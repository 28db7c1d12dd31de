/*
 * Shows the current gear on a HUD panel from telemetry polled every frame in Update. Each reading
 * is compared with the value this class holds. When it differs, it is stored through a property
 * that also pushes it into the shared TP_GearHandler, and SetGear then redraws. Ignition key and
 * engine-running changes arrive through base overrides and adjust the start-position and engine
 * flags the same way. The vehicle's static info reaches the handler only once the vehicle service
 * reports ready, so the handler starts without it.
 */
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_TP_GearHandler : GenericPanelHandlerPI
    {
        /// <summary>
        /// This injected service supplies the vehicle-ready subscription and the remote static
        /// info.
        /// </summary>
        [Inject] private IVehicleService _vehicleService;

        HDES_TP_Gear _descriptor;
        TP_GearHandler _gearHandler;
        private UserVehicleHelper _userVehicleHelper;
        private bool _isAutomatic;
        private bool _isManual;
        private bool _isPreselectedGear;
        private bool _isGearboxShifting;
        private int _gear;
        private int _gearInSecuencial;
        private int _automaticGear;
        private bool _isTemporalMode;
        private bool _isStartPositionKey;

        /// <summary>
        /// Every setter writes both the local field and _gearHandler, so none may run before
        /// InitializeComponent builds the handler. The getters read only the local copy, which
        /// Update uses to detect changes.
        /// </summary>
        public bool IsAutomatic { get => _isAutomatic; set { _isAutomatic = value; _gearHandler.IsAutomatic = value; } }
            public bool IsManual { get => _isManual; set { _isManual = value; _gearHandler.IsManual = value; } }
            public bool IsPreselectedGear { get => _isPreselectedGear; set { _isPreselectedGear = value; _gearHandler.IsPreselectedGear = value;} }
            public bool IsGearboxShifting { get => _isGearboxShifting; set { _isGearboxShifting = value; _gearHandler.IsGearboxShifting = value;} }
            public int Gear { get => _gear; set { _gear = value; _gearHandler.Gear = value; } }

            public int GearInSecuencial { get => _gearInSecuencial; set { _gearInSecuencial = value; _gearHandler.GearInSecuencial = value;} }
            public int AutomaticGear { get => _automaticGear; set { _automaticGear = value; _gearHandler.AutomaticGear = value;} }
            public bool IsTemporalMode { get => _isTemporalMode; set { _isTemporalMode = value; _gearHandler.IsTemporalMode = value;} }
            public bool IsStartPositionKey { get => _isStartPositionKey; set { _isStartPositionKey = value; _gearHandler.IsStartPositionKey = value;} }
	        /// <summary>
	        /// Declared with new, this hides the base property. Only assignments made through this
	        /// class's type, as in OnEngineRunning, also reach _gearHandler.
	        /// </summary>
	        public new bool IsEngineRunning
	        {
		        get => base.IsEngineRunning;
		        set
		        {
			        base.IsEngineRunning = value;
			        _gearHandler.IsEngineRunning = value;
		        }
	        }
	        /// <summary>
	        /// The handler is built first; OnServiceReady, at once or when the vehicle gets ready,
	        /// hands it the vehicle's static info.
	        /// </summary>
	        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
            {
                _descriptor = (HDES_TP_Gear)descriptor;
                base.InitializeComponent(screen, descriptor);
                _gearHandler = new TP_GearHandler(_descriptor, _userVehicleHelper, coroutineService);
                _vehicleService.SubscribeVehicleReady(OnServiceReady);
                Initialized = true;
            }

            /// <summary>
            /// The handler was built while _userVehicleHelper was still unassigned. Each call here
            /// replaces its helper with the current remote static info.
            /// </summary>
            void OnServiceReady()
            {
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
                _gearHandler.UserVehicleHelper = _userVehicleHelper;
            }
            protected override void SetInitialValues()
            {
                base.SetInitialValues();
                // Each flag is seeded from stored telemetry, and every setter call asks the
                // handler to redraw, once per value. AutomaticGear passes 3 as the fallback.
                // Temporal mode is stored without a redraw.
                SetManual(GetValue<bool>(Services.Telemetry.TelemetryId.IsManual));
                SetAutomatic(GetValue<bool>(Services.Telemetry.TelemetryId.IsAutomatic));
                SetGear(GetValue<int>(Services.Telemetry.TelemetryId.GearShift));
                SetGearInSecuencial(GetValue<int>(Services.Telemetry.TelemetryId.GearInSecuencial));
                SetPreselectedGear(GetValue<bool>(Services.Telemetry.TelemetryId.IsPreselectedGear));
                SetAutomaticGear(GetValue<int>(Services.Telemetry.TelemetryId.AutomaticGear, 3));
                SetGearboxShifting(GetValue<bool>(Services.Telemetry.TelemetryId.IsGearboxShifting));
                OnTemporalMode(GetValue<bool>(Services.Telemetry.TelemetryId.IsTemporalMode));
            }
            private void SetManual(bool value)
            {
                IsManual = value;
                _gearHandler.SetGear();
            }
            private void SetAutomatic(bool value)
            {
                IsAutomatic = value;
                _gearHandler.SetGear();
            }
            private void SetGear(int value)
            {
                Gear = value;
                _gearHandler.SetGear();
            }
            private void SetGearInSecuencial(int value)
            {
                GearInSecuencial = value;
                _gearHandler.SetGear();
            }
            private void SetPreselectedGear(bool value)
            {
                IsPreselectedGear = value;
                _gearHandler.SetGear();
            }
            private void SetAutomaticGear(int value)
            {
                AutomaticGear = value;
                _gearHandler.SetGear();
            }
            private void SetGearboxShifting(bool value)
            {
                IsGearboxShifting = value;
                _gearHandler.SetGear();
            }
            private void OnTemporalMode(bool value)
            {
                IsTemporalMode = value;
            }
            protected override void OnIgnitionKey(int keyState)
            {
                KeyState = keyState;
                // Key 0 or 1 with the engine off marks the start position, and -1 clears it. Any
                // other case, such as key 2, or key 0 while the engine runs, keeps the flag and
                // only redraws.
                if ((keyState == 0 || keyState == 1) && !IsEngineRunning)
                {
                    IsStartPositionKey = true;
                    _gearHandler.SetGear();
                }
                else if (keyState == -1)
                {
                    IsStartPositionKey = false;
                    _gearHandler.SetGear();
                }
                else
                {
                    _gearHandler.SetGear();
                }
            }
            protected override void OnEngineRunning(bool isEngineRunning)
            {
                IsEngineRunning = isEngineRunning;
                _gearHandler.SetGear();
            }
        protected override void Update()
        {
      
            base.Update();
            // A boolean reading counts as true only when it equals exactly 1, so 0.5 or 2 read as
            // false. Numeric readings are cast to int, which drops any fraction.
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.IsManual, out var isManual))
            {
                bool newValue = isManual == 1;
                // Setters run only on a change, so an unchanged reading causes no redraw.
                if (IsManual != newValue) SetManual(newValue);
            }
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.IsAutomatic, out var isAutomatic))
            {
                bool newValue = isAutomatic == 1;
                if (IsAutomatic != newValue) SetAutomatic(newValue);
            }
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.GearShift, out var gear))
            {
                int newValue = (int)gear;
                if (Gear != newValue) SetGear(newValue);
            }
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.GearInSecuencial, out var gearInSec))
            {
                int newValue = (int)gearInSec;
                if (GearInSecuencial != newValue) SetGearInSecuencial(newValue);
            }
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.IsPreselectedGear, out var isPreselec))
            {
                bool newValue = isPreselec == 1;
                if (IsPreselectedGear != newValue) SetPreselectedGear(newValue);
            }
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.AutomaticGear, out var autoGear))
            {
                int newValue = (int)autoGear;
                if (AutomaticGear != newValue) SetAutomaticGear(newValue);
            }
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.IsGearboxShifting, out var isGearboxSh))
            {
                bool newValue = isGearboxSh == 1;
                if (IsGearboxShifting != newValue) SetGearboxShifting(newValue);
            }
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.IsTemporalMode, out var isTempMode))
            {
                bool newValue = isTempMode == 1;
                // The property is set directly, so a mode change is not followed by a SetGear
                // call.
                if (IsTemporalMode != newValue) IsTemporalMode = newValue;
            }
        }
    }
}
