/*
 * Drives the fuel and engine-temperature needles of a HUD panel from data-bus changes. Setup needs
 * the vehicle's static info, so it finishes in InitializeComponent when the service is already
 * ready and otherwise in VehicleServiceOnServiceReady. Bus callbacks move a needle only while the
 * engine runs and the ignition key state is 0 or above. Key state -1 returns the needles to their
 * initial values. An engine start replays the current key state so the needles catch up.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_GasolineHandler : GenericPanelHandler
    {
        private HDES_TP_Gasoline _descriptor;
        /// <summary>
        /// GasolineHandler moves the needles through this object, which is built with speed 5
        /// before the vehicle info is known.
        /// </summary>
        protected NeedleHandler _needleHandler;
        private VehicleDatabase.UserVehicleHelper _userVehicleHelper;
        private GasolineHandler _gasolineHandler;
        private IHScreen _screen;
        /// <summary>
        /// Setup completes at once if vehicle static info is already available; if it arrives later
        /// through the ready callback, setup completes there.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_Gasoline)descriptor;
            _screen = screen;
            _needleHandler = new NeedleHandler(needleSpeed: 5f, databus, coroutineService);
            if (iac.IsServiceReady) _userVehicleHelper = iac.StaticInfo;
            else iac.OnServiceReady += VehicleServiceOnServiceReady;
            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(screen, descriptor);
                _gasolineHandler = new GasolineHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);
                Initialized = true;
            }
            if (_userVehicleHelper != null && _descriptor.EngineTemperatureNeedle.Pivot != null) SetDefaultTempValues();
        }

        private void VehicleServiceOnServiceReady(Services.IService service)
        {
            // Unsubscribing first lets this handler run once. If the static info is still null,
            // setup stays unfinished: Initialized remains false and no gasoline handler exists.
            iac.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = iac.StaticInfo;
            if (_userVehicleHelper == null) return;
            base.InitializeComponent(_screen, _descriptor);
            _gasolineHandler = new GasolineHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);
            Initialized = true;
            if (_descriptor.EngineTemperatureNeedle.Pivot != null) SetDefaultTempValues();
            // The panel was shown before it could subscribe, so it is shown again now.
            ShowComponent(_screenData);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _gasolineHandler.SetInitialValues();
        }

        private void SetDefaultTempValues()
        {
            // The needle scale runs from the vehicle's minimum temperature to its breakdown
            // temperature, so minTemp 50 and breakdownTemp 130 give a range of 50 to 130.
            _descriptor.EngineTemperatureNeedle.MinValue = _userVehicleHelper.MotorVehicle.SerializedSettings.engineTempSettings.minTemp;
            _descriptor.EngineTemperatureNeedle.MaxValue = _userVehicleHelper.MotorVehicle.SerializedSettings.engineTempSettings.breakdownTemp;
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // A needle without a pivot gets no subscription, so a panel can show either gauge
            // alone. UnsubscribeToBus repeats the same checks so that each subscription is
            // matched.
            if (_descriptor.EngineTemperatureNeedle.Pivot) databus.SubscribeOnChangeValue(DataBusKey.EngineTemperature, OnEngineTemperature);
            if (_descriptor.FuelNeedle.Pivot) databus.SubscribeOnChangeValue(DataBusKey.FillRate, OnFillRate);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.EngineTemperatureNeedle.Pivot) databus.UnsubscribeOnChangeValue(DataBusKey.EngineTemperature, OnEngineTemperature);
            if (_descriptor.FuelNeedle.Pivot) databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, OnFillRate);
        }

        private void OnEngineTemperature(DataBusObject dataBusObject)
        {
            // The bus payload is ignored; the needle takes the current value for the key from
            // NeedleValueFor.
            if (ObjectUtil.IsNull(_descriptor.EngineTemperatureNeedle.Pivot)) return;
            if (IsEngineRunning && KeyState >= 0)
            {
                _gasolineHandler.SetEngineTemperatureNeedle(NeedleValueFor(DataBusKey.EngineTemperature));
            }
        }

        private void OnFillRate(DataBusObject dataBusObject)
        {
            if (ObjectUtil.IsNull(_descriptor.FuelNeedle.Pivot)) return;
            if (IsEngineRunning && KeyState >= 0)
            {
                _gasolineHandler.SetFuelNeedle(NeedleValueFor(DataBusKey.FillRate));
            }
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
	    {
		    KeyState = (int)dataBusObject.Value;
		    switch (KeyState)
		    {
			    // Any non-negative key state redraws each needle that has a pivot, using current
			    // values. A state of -1 resets them, and any other negative state is only stored
			    // in KeyState.
			    case >= 0:
			    {
				    if (_descriptor.FuelNeedle.Pivot)
					    _gasolineHandler.SetFuelNeedle(NeedleValueFor(DataBusKey.FillRate));
				    if (_descriptor.EngineTemperatureNeedle.Pivot)
					    _gasolineHandler.SetEngineTemperatureNeedle(NeedleValueFor(DataBusKey.EngineTemperature));
				    break;
			    }
			    case -1:
				    _gasolineHandler.SetInitialValues();
				    break;
		    }
	    }

	    protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool)dataBusObject.Value;
            // When the engine starts, the stored ignition key value is replayed through
            // OnIgnitionKey, with 0 passed as the fallback, so the needles jump to current
            // readings. A stopping engine changes nothing here.
            if (IsEngineRunning) OnIgnitionKey(new DataBusObject(DataBusKey.IgnitionKey, GetValue<int>(DataBusKey.IgnitionKey, 0)));
        }
    }
}
