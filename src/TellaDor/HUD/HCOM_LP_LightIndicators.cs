/*
 * Drives the warning-light panel: parking brake, warning, motor failure, high temperature, oil
 * pressure, foot switch, slow-speed mode and seat belt. Four lights follow hardware buttons read
 * through the injected input service. Their states are cached in fields once the service is ready
 * and again on every press or release. The other lights take bus values at redraw time, and
 * HandBrake and WarningLights changes also go to the inherited ApplyOnPanel. Engine and ignition
 * handlers either force all eight lights to one state or redraw from the cached button states and
 * bus values.
 */
namespace TellaDor.HUD
{
    using System.Collections.Generic;
    using Zenject;
    using TellaDor.Services;

    public class HCOM_LP_LightIndicators : GenericPanelHandler
    {
        [Inject] private TellaDor.Services.IInputService inputService;
        private bool _isEngineRunning;
        /// <summary>
        /// Starts at -1, so the button handlers keep their lights off until the key reaches 0 or
        /// the engine runs.
        /// </summary>
        private int _keyState = -1;
        /// <summary>
        /// Latest button state behind each of four lights, read on redraw. The belt field holds the
        /// inverse of its button.
        /// </summary>
        private bool initialStateBelt, initialStateTurtle, initialStateFootSwitch, initialStateRotatory;
        private const int actionBelt = 32;
        private const int actionLowGas = 309;
        private const int actionTurtleMode = 317;
        private const int actionRotatory = 447;
        private HDES_LP_LightIndicators _descLightIndicators;

        /// <summary>
        /// Handle of the running start-up animation, kept so the key and engine handlers can stop
        /// it before it redraws.
        /// </summary>
        private IEnumerator<float> coroutine;

        /// <summary>
        /// Zenject calls this after injecting inputService. If the service is not ready yet, four
        /// handlers read the buttons when its ready event fires; otherwise the buttons are read at
        /// once.
        /// </summary>
        [Inject]
        private void Initialization()
        {
            if (!inputService.IsServiceReady)
            {
                inputService.OnServiceReady += service =>
                {
                    // The seat-belt light is on while its button reads not pressed.
                    initialStateBelt = !inputService.GetButton(actionBelt);
                };
                inputService.OnServiceReady += service =>
                {
                    initialStateTurtle = inputService.GetButton(actionTurtleMode);
                };
                inputService.OnServiceReady += service =>
                {
                    initialStateFootSwitch = inputService.GetButton(actionLowGas);
                };
                inputService.OnServiceReady += service =>
                {
                    initialStateRotatory = inputService.GetButton(actionRotatory);
                };
            }
            else
            {
                initialStateBelt = !inputService.GetButton(actionBelt);
                initialStateTurtle = inputService.GetButton(actionTurtleMode);
                initialStateFootSwitch = inputService.GetButton(actionLowGas);
                initialStateRotatory = inputService.GetButton(actionRotatory);
            }
        }

        protected override void InitDict()
        {
            base.InitDict();
            // Images for these keys are registered for the inherited ApplyOnPanel, which receives
            // the HandBrake and WarningLights changes below.
            AddSprite(DataBusKey.HandBrake, _descLightIndicators.ParkingBreak);
            AddSprite(DataBusKey.WarningLights, _descLightIndicators.Warning);
            AddSprite(DataBusKey.MotorPreheating, _descLightIndicators.MotorFailure);
            AddSprite(DataBusKey.EngineTemperature, _descLightIndicators.HighTemperature);
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLightIndicators = GetComponent<HDES_LP_LightIndicators>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            // Press and release go to the same handler, which re-reads the button instead of
            // relying on which event fired.
            inputService.SubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.SubscribeButtonReleased(BeltEvent, actionBelt);
            inputService.SubscribeButtonPressed(TurtleEvent, actionTurtleMode);
            inputService.SubscribeButtonReleased(TurtleEvent, actionTurtleMode);
            inputService.SubscribeButtonPressed(LowGasEvent, actionLowGas);
            inputService.SubscribeButtonReleased(LowGasEvent, actionLowGas);
            inputService.SubscribeButtonPressed(RotatoryEvent, actionRotatory);
            inputService.SubscribeButtonReleased(RotatoryEvent, actionRotatory);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            inputService.UnsubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.UnsubscribeButtonReleased(BeltEvent, actionBelt);
            inputService.UnsubscribeButtonPressed(TurtleEvent, actionTurtleMode);
            inputService.UnsubscribeButtonReleased(TurtleEvent, actionTurtleMode);
            inputService.UnsubscribeButtonPressed(LowGasEvent, actionLowGas);
            inputService.UnsubscribeButtonReleased(LowGasEvent, actionLowGas);
            inputService.UnsubscribeButtonPressed(RotatoryEvent, actionRotatory);
            inputService.UnsubscribeButtonReleased(RotatoryEvent, actionRotatory);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int) dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                // The handle is kept so that -1 or an engine stop can cancel the pending
                // DisplayIndicators call.
                coroutine = coroutineService.StartCoroutine(this, InitialAnimation(InitialAnimationSeconds));
            }
            else if(_keyState == -1)
            {
                // Stopped before forcing the lights off, so the waiting animation cannot relight
                // them afterwards from cached states.
                coroutineService.StopCoroutine(this, coroutine);
                ForceDisplayIndicators(false);
            }
        }

        private IEnumerator<float> InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
            // Any engine stop forces every light off, whatever the key state.
            if (!_isEngineRunning)
            {
                coroutineService.StopCoroutine(this, coroutine);
                ForceDisplayIndicators(false);
            }
            else
                DisplayIndicators(false);
        }

        private void DisplayIndicators(bool state)
        {
            // state is only the fallback for bus lookups. Warning, foot switch, slow speed and
            // seat belt use the cached button states; the others read the HandBrake, Abs, Heat and
            // OilFailure keys.
            SetActive(_descLightIndicators.ParkingBreak,
                GetValue(DataBusKey.HandBrake, state));
            SetActive(_descLightIndicators.Warning,
                initialStateRotatory);
            SetActive(_descLightIndicators.MotorFailure,
                GetValue(DataBusKey.Abs, state));
            SetActive(_descLightIndicators.HighTemperature,
                GetValue(DataBusKey.Heat, state));
            SetActive(_descLightIndicators.OilPressure,
                GetValue(DataBusKey.OilFailure, state));
            SetActive(_descLightIndicators.FootSwitchRequired,
                initialStateFootSwitch);
            SetActive(_descLightIndicators.SlowSpeedMode,
                initialStateTurtle);
            SetActive(_descLightIndicators.SeatBelt,
                initialStateBelt); 
        }

        private void ForceDisplayIndicators(bool state)
        {
            // Sets all eight lights to state and ignores buttons and the bus: true is the all-on
            // test, false blanks the panel.
            SetActive(_descLightIndicators.ParkingBreak, state);
            SetActive(_descLightIndicators.Warning, state);
            SetActive(_descLightIndicators.MotorFailure, state);
            SetActive(_descLightIndicators.HighTemperature, state);
            SetActive(_descLightIndicators.OilPressure, state);
            SetActive(_descLightIndicators.FootSwitchRequired, state);
            SetActive(_descLightIndicators.SlowSpeedMode, state);
            SetActive(_descLightIndicators.SeatBelt, state );
        }

        private void BeltEvent(InputEventData inputEventData)
        {
            // Cached even when the light stays off, so the next DisplayIndicators shows the
            // current button. Example: the belt button released with key -1 and the engine off
            // stores true but leaves the light off; starting the engine then lights it.
            initialStateBelt = !inputService.GetButton(inputEventData.GetActionId());
            // Gate: the engine is running, or the key is at 0 with the engine off. The second term
            // lets buttons show during the start-up wait.
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                SetActive(_descLightIndicators.SeatBelt, !inputService.GetButton(inputEventData.GetActionId()));
            else
            {
                SetActive(_descLightIndicators.SeatBelt, false);
                initialStateBelt = !inputService.GetButton(inputEventData.GetActionId());
            }
        }

        private void TurtleEvent(InputEventData inputEventData)
        {
            initialStateTurtle = inputService.GetButton(inputEventData.GetActionId());
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                SetActive(_descLightIndicators.SlowSpeedMode, inputService.GetButton(inputEventData.GetActionId()));
            else
            {
                SetActive(_descLightIndicators.SlowSpeedMode, false);
                initialStateTurtle = inputService.GetButton(inputEventData.GetActionId());
            }
        }

        private void LowGasEvent(InputEventData inputEventData)
        {
            initialStateFootSwitch = inputService.GetButton(inputEventData.GetActionId());
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                SetActive(_descLightIndicators.FootSwitchRequired, inputService.GetButton(inputEventData.GetActionId()));
            else
            {
                SetActive(_descLightIndicators.FootSwitchRequired, false);
                initialStateFootSwitch = inputService.GetButton(inputEventData.GetActionId());
            }
        }

        private void RotatoryEvent(InputEventData inputEventData)
        {
            // The rotatory button drives the Warning light, just as DisplayIndicators does.
            initialStateRotatory = inputService.GetButton(inputEventData.GetActionId());
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                SetActive(_descLightIndicators.Warning, inputService.GetButton(inputEventData.GetActionId()));
            else
            {
                SetActive(_descLightIndicators.Warning, false);
                initialStateRotatory = inputService.GetButton(inputEventData.GetActionId());
            }
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
            {
                bool isBrokenDown = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
            }
        }
    }
}
