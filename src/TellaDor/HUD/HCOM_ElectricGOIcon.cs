/*
 * Controls a GO icon from ignition and engine events. It is shown solid when the key is above 0,
 * blinks after a key-off cycle or an engine stop, and is reset at key -1. keyOff records whether
 * the key has reached -1 since it was last turned on, which decides whether key position 0 blinks.
 * Initialization waits for vehicle static info and shows the component once that info arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VehicleDatabase;
using Random = UnityEngine.Random;

namespace TellaDor.HUD
{
    [Serializable]
    public class HCOM_ElectricGOIcon : GenericPanelHandler
    {
        #region Variables

        private HDES_ElectricGOIcon _descriptor;

        private UserVehicleHelper _userVehicleHelper;

        private ElectricGOIconHandler _electricGOIconHandler;

        /// <summary>
        /// Set at key -1 and cleared when the key goes above 0.
        /// </summary>
        private bool keyOff = false;

        #endregion

        #region Initialize

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ElectricGOIcon) descriptor;
            _screen = screen;

            if (iac.IsServiceReady)
                _userVehicleHelper = iac.StaticInfo;
            else
                iac.OnServiceReady += VehicleServiceOnServiceReady;
            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(screen, descriptor);
                _electricGOIconHandler = new ElectricGOIconHandler(_descriptor, coroutineService);
                Initialized = true;
            }
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _electricGOIconHandler.SetInitialValues();
        }

        /// <summary>
        /// Unsubscribes so it runs only once, then builds the handler and shows the component; a
        /// null StaticInfo leaves it uninitialized.
        /// </summary>
        private void VehicleServiceOnServiceReady(Services.IService service)
        {
            iac.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = iac.StaticInfo;
            if (_userVehicleHelper == null) return;
            base.InitializeComponent(_screen, _descriptor);
            _electricGOIconHandler = new ElectricGOIconHandler(_descriptor, coroutineService);
            Initialized = true;
            ShowComponent(_screenData);
        }

        #endregion

        #region Bus

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            KeyState = (int) dataBusObject.Value;
            // Trace: key -1 resets the icon and sets keyOff; key 0 then starts blinking; key 1
            // stops blinking, shows the icon solid and clears keyOff. Key 0 without a preceding -1
            // changes nothing.
            if (KeyState > 0)
            {
                if (_descriptor.gOIcon)
                {
                    _electricGOIconHandler.GoBlinkerCoroutine(false);
                    _electricGOIconHandler.SetActive(_descriptor.gOIcon, true);
                    keyOff = false;
                }
            }
            else if (KeyState == 0 && keyOff)
            {
                if (_descriptor.gOIcon) _electricGOIconHandler.GoBlinkerCoroutine(true);
            }
            else if (KeyState == -1)
            {
                if (_descriptor.gOIcon) _electricGOIconHandler.GoBlinkerCoroutine(false);
                _electricGOIconHandler.SetInitialValues();
                keyOff = true;
            }
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            // When the engine stops, the icon blinks only while keyOff is false, that is, while
            // the key has not been taken to -1.
            IsEngineRunning = (bool) dataBusObject.Value;
            if (IsEngineRunning)
                OnIgnitionKey(
                    new DataBusObject(DataBusKey.IgnitionKey, GetValue(DataBusKey.IgnitionKey, 0)));
            else if (!IsEngineRunning && !keyOff)
                if (_descriptor.gOIcon) _electricGOIconHandler.GoBlinkerCoroutine(true);
        }

        #endregion
    }
}
