/*
 * Drives an econometer needle from the EnginePower databus value, using vehicle static info from a
 * service that may become ready later. Initialization finishes either at once or in the
 * service-ready callback. Both paths build an EconometerHandler around a shared NeedleHandler and
 * take the needle range from the vehicle's engine power limits. Ignition and engine-running events
 * decide whether the needle tracks power or goes back to its initial position.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VehicleDatabase;
using Random = UnityEngine.Random;

namespace TellaDor.HUD
{
    [Serializable]
    public class HCOM_ElectricEconometer : GenericPanelHandler
    {
        #region Variables

        private HDES_ElectricEconometer _descriptor;
        protected NeedleHandler _needleHandler;

        private UserVehicleHelper _userVehicleHelper;

        private EconometerHandler _econometerHandler;

        #endregion

        #region Initialize

        /// <summary>
        /// Initialization completes at once when vehicle static info is available right away; if
        /// the service becomes ready later, the callback completes it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ElectricEconometer) descriptor;
            _screen = screen;
            _needleHandler = new NeedleHandler(5f, databus, coroutineService);

            if (iac.IsServiceReady)
                _userVehicleHelper = iac.StaticInfo;
            else
                iac.OnServiceReady += VehicleServiceOnServiceReady;
            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(screen, descriptor);
                _econometerHandler = new EconometerHandler(_descriptor, coroutineService, _userVehicleHelper,
                    _needleHandler);
                Initialized = true;
            }

            if (_userVehicleHelper != null && _descriptor.econometerNeedle.Pivot != null) SetDefaultEconometerValues();
        }

        /// <summary>
        /// Unsubscribes first so it runs only once, then repeats the deferred half of
        /// initialization and calls ShowComponent with the stored screen data. If StaticInfo is
        /// still null it returns, leaving the component uninitialized with no callback registered.
        /// </summary>
        private void VehicleServiceOnServiceReady(Services.IService service)
        {
            iac.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = iac.StaticInfo;
            if (_userVehicleHelper == null) return;
            base.InitializeComponent(_screen, _descriptor);
            _econometerHandler = new EconometerHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);
            Initialized = true;
            if (_descriptor.econometerNeedle.Pivot != null) SetDefaultEconometerValues();
            ShowComponent(_screenData);
        }

        /// <summary>
        /// Uses _econometerHandler, which exists only once a UserVehicleHelper has been obtained.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _econometerHandler.SetInitialValues();
        }

        /// <summary>
        /// The needle bounds come from the vehicle's serialized engine power settings and overwrite
        /// whatever the descriptor held.
        /// </summary>
        private void SetDefaultEconometerValues()
        {
            _descriptor.econometerNeedle.MinValue = _userVehicleHelper.MotorVehicle.SerializedSettings
                .enginePowerSettings.minPower;
            _descriptor.econometerNeedle.MaxValue = _userVehicleHelper.MotorVehicle.SerializedSettings
                .enginePowerSettings.maxPower;
        }

        #endregion

        #region Bus

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // The subscription depends on a needle pivot being assigned; UnsubscribeToBus checks
            // the same condition so the two stay balanced.
            if (_descriptor.econometerNeedle.Pivot)
                databus.SubscribeOnChangeValue(DataBusKey.EnginePower, OnEconometer);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.econometerNeedle.Pivot)
                databus.UnsubscribeOnChangeValue(DataBusKey.EnginePower, OnEconometer);
        }

        private void OnEconometer(DataBusObject dataBusObject)
        {
            if (ObjectUtil.IsNull(_descriptor.econometerNeedle.Pivot)) return;
            // The event payload is not used; the needle reads the current EnginePower through
            // NeedleValueFor, and it moves only while the engine runs and the key is at 0 or
            // higher.
            if (IsEngineRunning && KeyState >= 0)
            {
                _econometerHandler.SetEconometerNeedle(NeedleValueFor(DataBusKey.EnginePower));
            }
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            KeyState = (int) dataBusObject.Value;
            // A key of 0 or higher snaps the needle to the current power even with the engine
            // stopped. A key of -1 resets it, and any other negative value leaves it untouched.
            if (KeyState >= 0)
            {
                if (_descriptor.econometerNeedle.Pivot)
                    _econometerHandler.SetEconometerNeedle(NeedleValueFor(DataBusKey.EnginePower));
            }
            else if (KeyState == -1)
            {
                _econometerHandler.SetInitialValues();
            }
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool) dataBusObject.Value;
            // When the engine starts, the ignition logic is replayed with the current key (0 if
            // none), so the needle catches up without a new key event.
            if (IsEngineRunning)
                OnIgnitionKey(
                    new DataBusObject(DataBusKey.IgnitionKey, GetValue(DataBusKey.IgnitionKey, 0)));
            else
                _econometerHandler.SetInitialValues();
        }

        #endregion
    }
}
