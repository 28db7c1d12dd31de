/*
 * Drives the oil temperature and oil pressure needles, plus the oil and battery level indicators,
 * from polled telemetry. Setup waits for the vehicle service to supply RemoteStaticInfo, either at
 * once or through its OnServiceReady event. Until that happens, Initialized stays false and Update
 * does nothing. After setup, each frame compares the two oil readings with cached values. A
 * changed reading moves its needle, but only while the engine runs and KeyState is not negative.
 * Engine state changes either reset the handler or push the current readings.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using VehicleDatabase;

namespace TellaDor.HUD
{
    public class HCOM_PI_PressionHeatBatteryOthers : GenericPanelHandlerPI
    {
        /// <summary>
        /// Injected by Zenject, so it is already set when InitializeComponent runs.
        /// </summary>
        [Zenject.Inject] private VehicleDynamics.IVehicleService _vehicleService;

        private HDES_TP_PressionHeatBatteryOthers _descriptor;
        protected NeedleHandler _needleHandler;
        private PressionHeatBatteryOthersHandler _pressionHeatBatteryOthersHandler;
        private UserVehicleHelper _userVehicleHelper;
        /// <summary>
        /// Saved so that deferred setup in VehicleServiceOnServiceReady can call base
        /// initialization with the same screen.
        /// </summary>
        private IHScreen _screen;

        /// <summary>
        /// Cached last readings; starting at 0, any first nonzero reading counts as a change.
        /// </summary>
        private float _motorOilTem;
        private float _motorOilPressure;

        /// <summary>
        /// If the service is ready but RemoteStaticInfo is null, nothing subscribes and the panel
        /// never initializes.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_PressionHeatBatteryOthers)descriptor;
            _screen = screen;

            if (_vehicleService.IsServiceReady)
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            else
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;

            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(screen, descriptor);
                _needleHandler = new NeedleHandler(5f, _telemetryService, coroutineService);
                _pressionHeatBatteryOthersHandler = new PressionHeatBatteryOthersHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);
                Initialized = true;
            }
        }

        private void VehicleServiceOnServiceReady(TellaDor.Services.IService service)
        {
            // Unsubscribes first so the deferred setup runs at most once per subscription.
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;

            if (_userVehicleHelper != null)
            {
                // Repeats the setup from InitializeComponent, in the same order, with the saved
                // screen and descriptor.
                base.InitializeComponent(_screen, _descriptor);
                _needleHandler = new NeedleHandler(5f, _telemetryService, coroutineService);
                _pressionHeatBatteryOthersHandler = new PressionHeatBatteryOthersHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);
                Initialized = true;
            }
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _pressionHeatBatteryOthersHandler.SetInitialValues();
        }

        protected override void DisplayIndicators(bool state)
        {
            base.DisplayIndicators(state);
            // Passes fixed levels; the state argument only reaches the base class.
            _pressionHeatBatteryOthersHandler.OnOilLevel(4);
            _pressionHeatBatteryOthersHandler.OnBatteryLevel(5);
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            base.ForceDisplayIndicators(state);
            // Forcing on sets both levels to 6, and forcing off sets them to 0.
            _pressionHeatBatteryOthersHandler.OnOilLevel(state ? 6 : 0);
            _pressionHeatBatteryOthersHandler.OnBatteryLevel(state ? 6 : 0);
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // KeyState -1 with the engine off resets values and forces the indicators off.
            // Otherwise the engine being off resets values and the engine running pushes current
            // readings, and both paths then call DisplayIndicators(false).
            if (KeyState == -1 && !IsEngineRunning)
            {
                _pressionHeatBatteryOthersHandler.SetInitialValues();
                ForceDisplayIndicators(false);
            }
            else
            {
                if (!IsEngineRunning)
                    _pressionHeatBatteryOthersHandler.SetInitialValues();
                else
                {
                    // Needed because the Check methods fire only on change, so readings that
                    // arrived before the engine started would otherwise not move the needles.
                    OnMotorOilTem();
                    OnMotorOilPressure();
                }
                DisplayIndicators(false);
            }
        }

        protected override void Update()
        {
            if (!Initialized) return;
            base.Update();
            CheckMotorOilTemperature();
            CheckMotorOilPressure();
        }

        private void CheckMotorOilTemperature()
        {
            float oilTemperature;
            if (_telemetryService.TryGetValue(TelemetryId.MotorOilTem, out oilTemperature))
            {
                // Exact float comparison, so any change moves the needle.
                if (oilTemperature != _motorOilTem)
                {
                    _motorOilTem = oilTemperature;
                    OnMotorOilTem();
                }
            }
        }

        private void OnMotorOilTem()
        {
            // A descriptor without a heat needle pivot skips the needle entirely.
            if (ObjectUtil.IsNull(_descriptor.HeatNeedle.Pivot)) return;

            // The needle holds still while the engine is off or KeyState is negative; the cached
            // reading is still updated.
            if (IsEngineRunning && !(KeyState < 0))
            {
                // The value comes from NeedleValueFor with the telemetry id, not from the cached
                // _motorOilTem.
                _pressionHeatBatteryOthersHandler.SetHeatNeedle(NeedleValueFor(TelemetryId.MotorOilTem));
            }
        }
       
        private void CheckMotorOilPressure()
        {
            float oilPressure;
            if (_telemetryService.TryGetValue(TelemetryId.MotorOilPressure, out oilPressure))
            {
                if (oilPressure != _motorOilPressure)
                {
                    _motorOilPressure = oilPressure;
                    OnMotorOilPressure();
                }
            }
        }

        private void OnMotorOilPressure()
        {
            // A descriptor without a bar needle pivot skips the pressure needle.
            if (ObjectUtil.IsNull(_descriptor.BarNeedle.Pivot)) return;

            if (IsEngineRunning && !(KeyState < 0))
            {
                _pressionHeatBatteryOthersHandler.SetBarNeedle(NeedleValueFor(TelemetryId.MotorOilPressure));
            }
        }
    }
}
