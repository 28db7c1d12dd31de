/*
 * Controls a GO icon from ignition and engine-running changes, using the MotorStatus telemetry
 * value to decide when the icon is shown solid. keyOff records whether the key has reached -1
 * since the icon was last shown, which decides whether key position 0 or an engine stop makes the
 * icon blink. Initialization waits for RemoteStaticInfo from IVehicleService before building the
 * ElectricGOIconHandler.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    [Serializable]
    public class HCOM_PI_ElectricGOIcon : GenericPanelHandlerPI
    {
        #region Variables

        [Inject] private IVehicleService _vehicleService;
        private HDES_ElectricGOIcon _descriptor;
        private IHScreen _screen;
        private UserVehicleHelper _userVehicleHelper;

        private ElectricGOIconHandler _electricGOHandler;
        /// <summary>
        /// Set at key -1 and cleared when the icon is shown solid.
        /// </summary>
        private bool keyOff = false;

        #endregion

        #region Initialize

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ElectricGOIcon) descriptor;
            _screen = screen;

            if (_vehicleService.IsServiceReady)
                _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            else
                _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            if (_userVehicleHelper != null)
            {
                _electricGOHandler = new ElectricGOIconHandler(_descriptor, coroutineService);
                base.InitializeComponent(screen, descriptor);
                Initialized = true;
            }
        }

        /// <summary>
        /// Unsubscribes so it runs only once, and leaves the component uninitialized if
        /// RemoteStaticInfo is still null.
        /// </summary>
        private void VehicleServiceOnServiceReady(Services.IService service)
        {
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            if (_userVehicleHelper != null)
            {
                _electricGOHandler = new ElectricGOIconHandler(_descriptor, coroutineService);
                base.InitializeComponent(_screen, _descriptor);
                Initialized = true;
            }
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _electricGOHandler.SetInitialValues();
        }

        #endregion

        #region Processors Handler

        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
            // MotorStatus is checked before the key branches, so a MotorStatus of 1 shows the icon
            // solid even at key -1. Otherwise, key -1 resets the icon and sets keyOff, key 0 then
            // starts blinking, and a later MotorStatus of 1 stops the blinking and shows the icon.
            if (GetValue(TelemetryId.MotorStatus, 0) == 1)
            {
                if (_descriptor.gOIcon)
                {
                    _electricGOHandler.GoBlinkerCoroutine(false);
                    _electricGOHandler.SetActive(_descriptor.gOIcon, true);
                    keyOff = false;
                }
            }
            else if (KeyState == 0 && keyOff)
            {
                if (_descriptor.gOIcon) _electricGOHandler.GoBlinkerCoroutine(true);
            }
            else if (KeyState == -1)
            {
                if (_descriptor.gOIcon) _electricGOHandler.GoBlinkerCoroutine(false);
                _electricGOHandler.SetInitialValues();
                keyOff = true;
            }
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // When the engine stops, the icon blinks only while keyOff is false.
            if (IsEngineRunning)
                OnIgnitionKey(GetValue(TelemetryId.IgnitionKey, 0));
            else if (!IsEngineRunning && !keyOff)
                if (_descriptor.gOIcon) _electricGOHandler.GoBlinkerCoroutine(true);
        }

        #endregion
    }
}
