/*
 * Drives the fuel and engine-temperature needles from telemetry polled each frame in Update, not
 * from a bus. Setup needs the vehicle service's remote static info and finishes either in
 * InitializeComponent or later in VehicleServiceOnServiceReady. Until then Initialized is false
 * and Update returns at once. CheckValues forwards only readings that differ from the last stored
 * ones, and those move a needle only while the engine runs with key state 0 or above. Key state -1
 * resets the needles, and an engine start replays the current key state.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_PI_GasolineHandler : GenericPanelHandlerPI
    {
        /// <summary>
        /// This injected service supplies the readiness event and the remote static info.
        /// </summary>
        [Inject] private IVehicleService _vehicleService;
        private HDES_TP_Gasoline _descriptor;
        protected NeedleHandler _needleHandler;
        private VehicleDatabase.UserVehicleHelper _userVehicleHelper;
        private GasolineHandler _gasolineHandler;
        /// <summary>
        /// These hold the last forwarded readings. Because they start at 0, a first reading of
        /// exactly 0 is not forwarded.
        /// </summary>
        float _engineTemperature = 0;
        float _fillRate = 0;
        private IHScreen _screen;
        /// <summary>
        /// Setup completes now if remote static info is already ready; otherwise a later ready
        /// callback completes it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _screen = screen;
            _descriptor = (HDES_TP_Gasoline)descriptor;
            _needleHandler = new NeedleHandler(needleSpeed: 5f, _telemetryService, coroutineService);
            if (_vehicleService.IsServiceReady) _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            else _vehicleService.OnServiceReady += VehicleServiceOnServiceReady;
            if (_userVehicleHelper != null)
            {
                _gasolineHandler = new GasolineHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);
                base.InitializeComponent(screen, descriptor);
                Initialized = true;
            }
            if (_userVehicleHelper != null && !ObjectUtil.IsNull(_descriptor.EngineTemperatureNeedle.Pivot)) SetDefaultTempValues();
        }

        private void VehicleServiceOnServiceReady(Services.IService service)
        {
            // Unsubscribing first lets this run once. The panel is not shown again here; polling
            // begins on the first Update after Initialized becomes true.
            _vehicleService.OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = _vehicleService.RemoteStaticInfo;
            if (_userVehicleHelper != null)
            {
                _gasolineHandler = new GasolineHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);
                base.InitializeComponent(_screen, _descriptor);
                Initialized = true;
                if (!ObjectUtil.IsNull(_descriptor.EngineTemperatureNeedle.Pivot)) SetDefaultTempValues();
            }
        }

        private void SetDefaultTempValues()
        {
            // The needle range runs from the vehicle's minimum temperature to its breakdown
            // temperature, so 50 and 130 give a scale of 50 to 130.
            _descriptor.EngineTemperatureNeedle.MinValue = _userVehicleHelper.MotorVehicle.SerializedSettings.engineTempSettings.minTemp;
            _descriptor.EngineTemperatureNeedle.MaxValue = _userVehicleHelper.MotorVehicle.SerializedSettings.engineTempSettings.breakdownTemp;
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _gasolineHandler.SetInitialValues();
        }

        private void OnEngineTemperature(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.EngineTemperatureNeedle.Pivot)) return;
            if (IsEngineRunning && KeyState >= 0)
            {
                // The polled value is passed straight through, whereas the key replay reads
                // NeedleValueFor.
                _gasolineHandler.SetEngineTemperatureNeedle(value);
            }
        }

        private void OnFillRate(float value)
        {
            if (ObjectUtil.IsNull(_descriptor.FuelNeedle.Pivot)) return;
            if (IsEngineRunning && KeyState >= 0)
            {
                _gasolineHandler.SetFuelNeedle(value);
            }
        }

        protected override void OnIgnitionKey(int keyState)
	    {
		    KeyState = keyState;
		    switch (KeyState)
		    {
			    // Any non-negative key state redraws each needle that has a pivot from current
			    // telemetry. A state of -1 resets them, and other negative states are only stored.
			    case >= 0:
			    {
				    if (_descriptor.FuelNeedle.Pivot)
					    _gasolineHandler.SetFuelNeedle(NeedleValueFor(Services.Telemetry.TelemetryId.FillRate));
				    if (_descriptor.EngineTemperatureNeedle.Pivot)
					    _gasolineHandler.SetEngineTemperatureNeedle(NeedleValueFor(Services.Telemetry.TelemetryId.EngineTemperature));
				    break;
			    }
			    case -1:
				    _gasolineHandler.SetInitialValues();
				    break;
		    }
	    }

	    protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // The stored IgnitionKey value is replayed on engine start so the needles catch up at
            // once.
            if (IsEngineRunning) OnIgnitionKey(GetValue<int>(Services.Telemetry.TelemetryId.IgnitionKey));
        }
        void CheckValues()
        {
            // Only gauges with a pivot are polled. When TryGetValue finds nothing, the stored
            // reading and the needle stay unchanged.
            if (_descriptor.EngineTemperatureNeedle.Pivot) 
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.EngineTemperature, out var engineTemperature))
            {
                if (_engineTemperature != engineTemperature)
                {
                    _engineTemperature = engineTemperature;
                    OnEngineTemperature(engineTemperature);
                }
            }
            if (_descriptor.FuelNeedle.Pivot) 
            if (_telemetryService.TryGetValue(Services.Telemetry.TelemetryId.FillRate, out var fillRate))
            {
                if (_fillRate != fillRate)
                {
                    _fillRate = fillRate;
                    OnFillRate(fillRate);
                }
            }
        }
        protected override void Update()
        {
            if (!Initialized) return;
            base.Update();
            CheckValues();
        }
    }
}
