/*
 * Drives a battery needle from the BatteryLevel telemetry value, which is polled every frame
 * rather than subscribed to. Vehicle static info comes from IVehicleService's RemoteStaticInfo,
 * either at initialization or through its ready callback. Only then is the ElectricBatteryHandler
 * built and the component marked initialized; before that, Update does nothing. Each poll forwards
 * a value only when it differs from the last one, and ignition and engine-running changes decide
 * whether the needle follows it or is reset.
 */
using System;
using Sirenix.Serialization;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    [Serializable]
    public class HCOM_PI_ElectricBattery : GenericPanelHandlerPI
    {
        #region Variables

        [Inject] private IVehicleService _vehicleService;
        private HDES_ElectricBattery _descriptor;
        private IHScreen _screen;
        /// <summary>
        /// Kept so the deferred callback can pass the original descriptor to base initialization.
        /// </summary>
        private IHComponentDescriptor _componentDescriptor;
        protected NeedleHandler _needleHandler;
        private UserVehicleHelper _userVehicleHelper;

        private ElectricBatteryHandler _electricBatteryHandler;
        /// <summary>
        /// Last polled battery level. It starts at 0, so a first reading of exactly 0 is not
        /// forwarded.
        /// </summary>
        private float _electricBatteryValue;

        #endregion

        #region Initialize

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ElectricBattery) descriptor;
            _screen = screen;
            _componentDescriptor = descriptor;
            _needleHandler = new NeedleHandler(5f, _telemetryService, coroutineService);

            if (_vehicleService.IsServiceReady)
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            else
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            if (_userVehicleHelper != null)
            {
                _electricBatteryHandler = new ElectricBatteryHandler(_descriptor, coroutineService, _userVehicleHelper,
                    _needleHandler);
                base.InitializeComponent(screen, descriptor);
                Initialized = true;
            }
        }

        private void VehicleServiceOnServiceReady(Services.IService service)
        {
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            if (_userVehicleHelper != null)
            {
                _electricBatteryHandler = new ElectricBatteryHandler(_descriptor, coroutineService, _userVehicleHelper,
                    _needleHandler);
                base.InitializeComponent(_screen, _componentDescriptor);
                Initialized = true;
            }
        }

        /// <summary>
        /// Uses _electricBatteryHandler, which exists only after a UserVehicleHelper has been
        /// obtained.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _electricBatteryHandler.SetInitialValues();
        }

        #endregion

        #region Processor Handlers

        private void OnBattery(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.batteryNeedle.Pivot)) return;
            // The needle follows the value only while the engine runs and the key is at 0 or
            // higher. The cached value has already been updated, so a change that arrives while
            // this gate is closed is not sent again by polling.
            if (IsEngineRunning && KeyState >= 0)
            {
                _electricBatteryHandler.SetBatteryNeedle(value);
            }
        }


        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
            // A key of 0 or higher reads the current BatteryLevel through NeedleValueFor, -1
            // resets the handler, and other negative values do nothing.
            if (KeyState >= 0)
            {
                if (_descriptor.batteryNeedle.Pivot)
                    _electricBatteryHandler.SetBatteryNeedle(NeedleValueFor(TelemetryId.BatteryLevel));
            }
            else if (KeyState == -1)
            {
                _electricBatteryHandler.SetInitialValues();
            }
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // Only engine start is handled here, by replaying the ignition logic with the current
            // key (default 0).
            if (IsEngineRunning)
                OnIgnitionKey(GetValue(TelemetryId.IgnitionKey, 0));
        }

        #endregion

        #region Update

        private void CheckValues()
        {
            if (_descriptor.batteryNeedle.Pivot)
            {
                if (_telemetryService.TryGetValue(TelemetryId.BatteryLevel, out float batteryValue))
                {
                    if (_electricBatteryValue != batteryValue)
                    {
                        _electricBatteryValue = batteryValue;
                        OnBattery(batteryValue);
                    }
                }
            }
        }

        protected override void Update()
        {
            // The guard comes before base.Update, so the base does no per-frame work either until
            // initialization completes.
            if (!Initialized) return;
            base.Update();
            CheckValues();
        }

        #endregion
    }
}
