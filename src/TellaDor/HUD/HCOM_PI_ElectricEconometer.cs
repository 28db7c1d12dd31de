/*
 * Drives an econometer needle from the EnginePower telemetry value, polled every frame. Vehicle
 * static info from IVehicleService's RemoteStaticInfo gates initialization. Once it is present, an
 * EconometerHandler is built around a NeedleHandler, the base is initialized, and the needle range
 * is set from the vehicle's engine power limits. Polled changes move the needle only while the
 * engine runs and the key is at 0 or higher; engine stop and key -1 return it to its initial
 * values.
 */
using System;
using Sirenix.Serialization;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;
using Random = UnityEngine.Random;

namespace TellaDor.HUD
{
    [Serializable]
    public class HCOM_PI_ElectricEconometer : GenericPanelHandlerPI
    {
        #region Variables

        [Inject] private IVehicleService _vehicleService;
        private HDES_ElectricEconometer _descriptor;
        protected NeedleHandler _needleHandler;
        private UserVehicleHelper _userVehicleHelper;
        private IHScreen _screen;

        private EconometerHandler _econometerHandler;
        /// <summary>
        /// Last polled power. It starts at 0, so a first reading of 0 is not forwarded.
        /// </summary>
        private float _econometerValue;

        #endregion

        #region Initialize

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ElectricEconometer) descriptor;
            _screen = screen;
            _needleHandler = new NeedleHandler(5f, _telemetryService, coroutineService);

            if (_vehicleService.IsServiceReady)
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            else
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            if (_userVehicleHelper != null)
            {
                _econometerHandler = new EconometerHandler(_descriptor, coroutineService, _userVehicleHelper,
                    _needleHandler);
                base.InitializeComponent(screen, descriptor);
                Initialized = true;
            }

            if (_userVehicleHelper != null && !ObjectUtil.IsNull(_descriptor.econometerNeedle.Pivot)) SetDefaultEconometerValues();
        }

        /// <summary>
        /// Unsubscribes so it runs only once. If RemoteStaticInfo is still null it returns, and the
        /// component stays uninitialized with no further callback.
        /// </summary>
        private void VehicleServiceOnServiceReady(Services.IService service)
        {
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            if (_userVehicleHelper == null) return;
            _econometerHandler = new EconometerHandler(_descriptor, coroutineService, _userVehicleHelper,
                _needleHandler);
            base.InitializeComponent(_screen, _descriptor);
            Initialized = true;
            if (!ObjectUtil.IsNull(_descriptor.econometerNeedle.Pivot)) SetDefaultEconometerValues();
        }

        /// <summary>
        /// Overwrites the descriptor's needle bounds with the vehicle's minPower and maxPower
        /// settings.
        /// </summary>
        private void SetDefaultEconometerValues()
        {
            _descriptor.econometerNeedle.MinValue = _userVehicleHelper.MotorVehicle.SerializedSettings
                .enginePowerSettings.minPower;
            _descriptor.econometerNeedle.MaxValue = _userVehicleHelper.MotorVehicle.SerializedSettings
                .enginePowerSettings.maxPower;
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _econometerHandler.SetInitialValues();
        }

        #endregion

        #region Process Handlers

        private void OnEconometer(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.econometerNeedle.Pivot)) return;
            // CheckValues updates the cache before this gate, so a change seen while the engine is
            // off is not replayed; the ignition path re-reads the power instead.
            if (IsEngineRunning && KeyState >= 0)
            {
                _econometerHandler.SetEconometerNeedle(value);
            }
        }


        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
            // A key of 0 or higher re-reads EnginePower through NeedleValueFor, -1 resets the
            // needle, and other negative values leave it alone.
            if (KeyState >= 0)
            {
                if (_descriptor.econometerNeedle.Pivot)
                    _econometerHandler.SetEconometerNeedle(NeedleValueFor(TelemetryId.EnginePower));
            }
            else if (KeyState == -1)
            {
                _econometerHandler.SetInitialValues();
            }
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // Engine start replays the ignition logic with the current key (default 0); engine
            // stop resets the needle.
            if (IsEngineRunning)
                OnIgnitionKey(GetValue(TelemetryId.IgnitionKey, 0));
            else
                _econometerHandler.SetInitialValues();
        }

        #endregion

        #region Update

        private void CheckValues()
        {
            if (_descriptor.econometerNeedle.Pivot)
            {
                if (_telemetryService.TryGetValue(TelemetryId.EnginePower, out float econometer))
                {
                    if (_econometerValue != econometer)
                    {
                        _econometerValue = econometer;
                        OnEconometer(econometer);
                    }
                }
            }
        }

        protected override void Update()
        {
            // Skips the base per-frame work and polling until a UserVehicleHelper has been
            // obtained.
            if (!Initialized) return;
            base.Update();
            CheckValues();
        }

        #endregion
    }
}
