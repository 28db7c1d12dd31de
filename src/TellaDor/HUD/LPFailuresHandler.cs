/*
 * Drives a panel of failure lamps and a blinking Caution lamp from data-bus values and vehicle
 * breakdown events. The oil level, battery and oil pressure lamps follow their bus keys through
 * ApplyOnPanel. The engine failure, water overheating and brake oil pressure lamps are latched in
 * flags by OnVehicleBreakdown. The ignition key drives a startup sequence: the first key value
 * other than -1 lights every lamp for InitialAnimationSeconds and then redraws real values, and a
 * return to -1 blanks the panel. Whenever IsAnyFailure reports a failure, the Caution coroutine
 * blinks the Caution lamp until _Caution is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    /// <summary>
    /// Lamp images come from the HDES_LP_Failures component on the same GameObject, which
    /// InitializeComponent fetches.
    /// </summary>
    public class LPFailuresHandler : GenericPanelHandler
    {
        #region Private Fields

        private HDES_LP_Failures _descFailures;
        /// <summary>
        /// -1 is the sentinel for both "no key value yet" and "key back at -1". OnIgnitionKey
        /// compares against it to find the transitions that start or cancel the startup sequence.
        /// </summary>
        private int _keyState = -1;
        private bool _isEngineRunning;

        /// <summary>
        /// These flags hold failure states for lamps that have no bus key of their own.
        /// IsAnyFailure and DisplayIndicators read them alongside the bus-backed values.
        /// </summary>
        private bool _isEngineFailure;
        private bool _isOverHeatedEngine;
        private bool _isBrakeOilPressureWarning;
        private bool _isAirScrubberObstruction;
        private bool _isTransmissionInterruption;
        private bool _isWaterOverheating;

        // Atributo utilizado para controlar se codigo de alerta (Caution) foi chamado.
        private bool _Caution;

        #endregion Private Fields        

        #region Public Methods

        /// <summary>
        /// The descriptor is fetched before the base call, so any override the base call reaches
        /// (such as InitDict, which dereferences _descFailures) finds it set.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFailures = GetComponent<HDES_LP_Failures>();
            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Responsável por iniciar as inscrições nos itens de nav bus.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // Breakdowns reach OnVehicleBreakdown through the on-write subscription, while the
            // three failure keys reach ApplyOnPanel through on-change subscriptions.
            // UnsubscribeToBus must remove exactly the same pairs.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.SubscribeOnChangeValue(DataBusKey.OilFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.LowMotorOilPressure, ApplyOnPanel);            
        }

        /// <summary>
        /// Responsável por remover as inscrições de nos itens de nav bus.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.OilFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.LowMotorOilPressure, ApplyOnPanel);           
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            // Only a move away from -1 starts the startup sequence. A key moving between two
            // values other than -1 just updates _keyState. Example: -1 to 0 starts
            // InitialAnimation, 0 to 1 stores 1, and 1 to -1 blanks the panel.
            if (_keyState.Equals(-1))
            {
                _keyState = (int)dataBusObject.Value;
                if (!_keyState.Equals(-1))
                {
                    StartCoroutine(nameof(InitialAnimation), InitialAnimationSeconds);
                }
            }
            else if(!_keyState.Equals(-1))
            {
                _keyState = (int)dataBusObject.Value;

                if (_keyState.Equals(-1))
                {
                    // Blanking also clears _Caution, so a running blink loop ends on its next step
                    // and leaves the Caution lamp off.
                    ForceDisplayIndicators(false);
                    StopCoroutine(nameof(InitialAnimation));
                }
            }
        }
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Resets the running flag through the same handler the bus uses, then hides every
            // lamp, Caution included.
            OnEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        protected override void InitDict()
        {
            base.InitDict();
            // Registers the bus-backed images so that ApplyOnPanel can find them by key in
            // sprites.
            AddSprite(DataBusKey.OilFailure, _descFailures.EngineOilLevelWarning);
            AddSprite(DataBusKey.BatteryFailure, _descFailures.Battery);
            AddSprite(DataBusKey.LowMotorOilPressure, _descFailures.EngineOilPressureWarning);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // && binds tighter than ||, so this passes when the engine is running or the key is 0.
            // For example, key 1 with the engine stopped takes the else branch and hides the lamp.
            if (_isEngineRunning || _keyState.Equals(0) && !_isEngineRunning)
            {
                base.ApplyOnPanel(dataBusObject);

                // Checking _Caution keeps a single blink loop. The coroutine sets _Caution true
                // before its first yield, so the flag is already true when StartCoroutine returns.
                if (IsAnyFailure())
                {
                    if (!_Caution)
                        StartCoroutine(nameof(Caution));
                }
                else
                    _Caution = false;
            }
            else
            {
                // Outside the allowed key and engine state, the images for this key are hidden
                // instead of updated.
                foreach (Image image in sprites[dataBusObject.Id])
                {
                    SetActive(image, false);
                }
            }
        }

        /// <summary>
        /// Indica se deve ou não exibir os indicadores gráficos de determinada OSC.
        /// Implementação particular de cada OSC.
        /// </summary>
        /// <param name="state">Estado que indica se deve ou não exibir.</param>
        protected override void DisplayIndicators(bool state)
        {
            // Bus-backed lamps are read through GetValue with state passed as its default
            // argument. The breakdown lamps use their stored flags directly.
            SetActive(_descFailures.EngineOilLevelWarning, GetValue(DataBusKey.OilFailure, state));
            SetActive(_descFailures.Battery, GetValue(DataBusKey.BatteryFailure, state));
            SetActive(_descFailures.EngineFailure, _isEngineFailure);
            SetActive(_descFailures.EngineOverheatingFailure, _isOverHeatedEngine);
            SetActive(_descFailures.EngineOilPressureWarning, GetValue(DataBusKey.LowMotorOilPressure, state));
            SetActive(_descFailures.BrakeOilPressureWarning, _isBrakeOilPressureWarning);
            SetActive(_descFailures.AirScrubberObstruction, _isAirScrubberObstruction);
            SetActive(_descFailures.TransmissionInterruption, _isTransmissionInterruption);
            SetActive(_descFailures.WaterOverheating, _isWaterOverheating);
            // With no failure, clearing _Caution ends any blink loop and the Caution lamp is set
            // to state. After the startup sequence, state is false, so the lamp is hidden.
            if (IsAnyFailure())
            {
                if (!_Caution)
                    StartCoroutine(nameof(Caution));
            }
            else
            {
                _Caution = false;
                SetActive(_descFailures.Caution, state);
            }
        }

        /// <summary>
        /// Indica se deve ou não exibir os indicadores gráficos de determinada OSC.
        /// Implementação particular de cada OSC.
        /// </summary>
        /// <param name="state">Estado que indica se deve ou não exibir.</param>
        protected override void ForceDisplayIndicators(bool state)
        {
            // Every lamp is set to state regardless of bus values or flags. Clearing _Caution
            // stops a running blink loop, so a later failure can start a fresh one.
            SetActive(_descFailures.EngineOilLevelWarning, state);
            SetActive(_descFailures.Battery, state);
            SetActive(_descFailures.EngineFailure, state);
            SetActive(_descFailures.EngineOverheatingFailure, state);
            SetActive(_descFailures.EngineOilPressureWarning, state);
            SetActive(_descFailures.BrakeOilPressureWarning, state);
            SetActive(_descFailures.AirScrubberObstruction, state);
            SetActive(_descFailures.TransmissionInterruption, state);
            SetActive(_descFailures.WaterOverheating, state);
            _Caution = false;
            SetActive(_descFailures.Caution, state);
        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// Responsável por exibir a visar enquanto esta no inicio da maquina.
        /// </summary>
        /// <param name="seconds">Tempo em que sera exibido a visar.</param>
        private IEnumerator InitialAnimation(float seconds)
        {
            // Lights all lamps, waits, then redraws from current values, passing false as the
            // default for keys that have no value.
            ForceDisplayIndicators(true);

            yield return new WaitForSeconds(seconds);
            DisplayIndicators(false);
        }
        
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            // Values that are not a Breakdown are ignored. This handler does not check key or
            // engine state before updating lamps.
            if (dataBusObject.Value is Breakdown)
            {
                bool isBrokenDown = ((Breakdown)dataBusObject.Value).IsBrokenDown;

                // Ids other than these three change no lamp, but the Caution state below is still
                // re-evaluated.
                if (((Breakdown)dataBusObject.Value).Id == Id.EngineFailure)
                {
                    _isEngineFailure = isBrokenDown;
                    SetActive(_descFailures.EngineFailure, isBrokenDown);
                }
                else if (((Breakdown)dataBusObject.Value).Id == Id.Overheating)
                {
                    _isWaterOverheating = isBrokenDown;
                    SetActive(_descFailures.WaterOverheating, isBrokenDown);
                }
                else if (((Breakdown)dataBusObject.Value).Id == Id.BrakeFailure)
                {
                    _isBrakeOilPressureWarning = isBrokenDown;
                    SetActive(_descFailures.BrakeOilPressureWarning, isBrokenDown);
                }

                // As in ApplyOnPanel, a blink coroutine starts only if none is already running.
                if(IsAnyFailure())
                {
                    if (!_Caution)
                        StartCoroutine(nameof(Caution));
                }
                else
                    _Caution = false;
            }
        }

        /// <summary>
        /// Returns false only when none of the three bus reads and none of the six flags report a
        /// failure.
        /// </summary>
        private bool IsAnyFailure()
        {
            if(
                !TryRead(DataBusKey.OilFailure)
                && !TryRead(DataBusKey.BatteryFailure)
                && !_isEngineFailure
                && !_isOverHeatedEngine
                && !TryRead(DataBusKey.LowMotorOilPressure)
                && !_isBrakeOilPressureWarning
                && !_isAirScrubberObstruction
                && !_isTransmissionInterruption               
                && !_isWaterOverheating
            )
                return false;
            else
                return true;
        }

        /// <summary>
        /// Toggles the Caution lamp every 0.3 s, so one on-off cycle takes 0.6 s. Once _Caution is
        /// set false elsewhere, the loop exits at its next wake-up and leaves the lamp off.
        /// </summary>
        private IEnumerator Caution()
        {
            bool lastStatus = false;
            SetActive(_descFailures.Caution, false);
            _Caution = true;
            while(_Caution)
            {
                lastStatus = ! lastStatus;
                SetActive(_descFailures.Caution, lastStatus);
                yield return new WaitForSeconds(0.3f);
            }
            SetActive(_descFailures.Caution, false);
        }
        #endregion Private Methods
    }
}
