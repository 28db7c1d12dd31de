/*
 * Drives a failure warning panel. It shows or hides failure icons from data bus values and
 * breakdown events, and blinks a caution icon while any failure is active. When the ignition key
 * first leaves -1, IndicatorsAnimation starts InitialAnimation, which lights every icon for
 * InitialAnimationSeconds and then calls DisplayIndicators to show the real state. Live updates go
 * through ApplyOnPanel, which acts only while the engine runs or the key is at 0. The _Caution
 * flag is shared by every path: setting it false ends the blinking Caution coroutine at its next
 * tick.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class DPFailuresHandler : GenericPanelHandler
    {
        private HDES_DP_Failures _descFailures;

        /// <summary>
        /// Holds the last ignition key value. -1 is both the start value and the value that blanks
        /// the panel; ApplyOnPanel also treats 0 specially.
        /// </summary>
        private int _keyState = -1;
        private bool _isEngineRunning;
        private bool _isEngineFailure;
        private bool _isTransmissionFailure;
        private bool _isTransmissionOilFilterFailure;
        private bool _isWaterOverheating;
        private bool _isAirPressureWarning;
        /// <summary>
        /// Run flag of the Caution coroutine. The coroutine sets it true and keeps blinking while
        /// it stays true. Any path that clears it ends the loop within 0.3 s and leaves the caution
        /// icon hidden.
        /// </summary>
        private bool _Caution; 

        /// <summary>
        /// _descFailures is assigned before the base call. InitDict and SetInitialValues
        /// dereference it, so it is already set if the base initialization reaches them.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFailures = GetComponent<HDES_DP_Failures>();

            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            // Breakdown events use the write subscription, and the other keys use change
            // subscriptions. BatteryFailure, MotorOilPressure and DumpPosition all share
            // ApplyOnPanel, which branches on the key.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);

            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.DumpPosition, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            // Mirrors SubscribeToBus one for one, so every handler registered there is removed
            // again.
            base.UnsubscribeToBus();

            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);

            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.DumpPosition, ApplyOnPanel);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Runs the engine handler with false so _isEngineRunning starts cleared, then hides
            // every icon including caution.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        protected override void InitDict()
        {
            base.InitDict();
            // Only these two keys get images in the sprites dictionary, so the base ApplyOnPanel
            // draws them. DumpPosition has no entry and is drawn directly in ApplyOnPanel.
            AddSprite(DataBusKey.MotorOilPressure, _descFailures.EngineOilPressureWarning);
            AddSprite(DataBusKey.BatteryFailure, _descFailures.Battery);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // && binds tighter than ||, so this holds when the engine runs, or when the engine is
            // off and the key is at 0. Any other key value with the engine off falls to the hiding
            // branch below.
            if (_isEngineRunning || _keyState == 0 && !_isEngineRunning)
            {
                if (dataBusObject.Id == DataBusKey.DumpPosition)
                    SetActive(_descFailures.TipperPositionFailure, DumpPosition(dataBusObject));

                if (sprites.ContainsKey(dataBusObject.Id))
                    base.ApplyOnPanel(dataBusObject);

                if (IsAnyFailure())
                {
                    // Checking the flag stops a second blinking loop from starting while one
                    // already runs. With no failure left, clearing the flag ends the running loop.
                    if (!_Caution)
                        StartCoroutine("Caution");
                }
                else
                    _Caution = false;
            }
            else if (sprites.ContainsKey(dataBusObject.Id))
            {
                // With the engine off and the key not at 0, this key's registered images are
                // hidden, so the battery and oil pressure icons stay dark.
                foreach (Image img in sprites[dataBusObject.Id])
                {
                    SetActive(img, false);
                }
            }
        }

        private bool DumpPosition(DataBusObject dataBusObject)
        {
            // The boxed value must be a float for this unboxing cast. The icon shows from 0.05
            // upward: for example, 0.04 hides it and 0.05 shows it.
            return (float)dataBusObject.Value >= 0.05f;
        }

        #region Indicators animation

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            // A change away from -1 stores the key and starts the all-icons animation once. The
            // start is by name so it can be cancelled below.
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (!(_keyState == -1))
                {
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
            else if (!(_keyState == -1))
            {
                // Moves between non -1 values only store the new key. Going back to -1 blanks
                // every icon and cancels a pending animation.
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");
                }
            }
        }

        /// <summary>
        /// Lights every icon for the given seconds, then replaces that with the actual state.
        /// </summary>
        private IEnumerator InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);

            DisplayIndicators(false);
        }

        #endregion Indicators animation

        /// <summary>
        /// Flag-backed icons come from the fields. Battery and oil pressure come from bus reads,
        /// with state passed as the fallback. The tipper icon uses the same 0.05 threshold as live
        /// updates. If any failure holds, caution starts blinking; otherwise the icon is set to
        /// state.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            SetActive(_descFailures.TransmissionFailure, _isTransmissionFailure);
            SetActive(_descFailures.Battery, GetValue(DataBusKey.BatteryFailure, state));
            SetActive(_descFailures.EngineFailure, _isEngineFailure);
            SetActive(_descFailures.TransmissionOilFilterFailure, _isTransmissionOilFilterFailure);
            SetActive(_descFailures.EngineOilPressureWarning, GetValue(DataBusKey.MotorOilPressure, state));
            // The position is read with a 0f fallback, so a missing value leaves the tipper icon
            // off.
            SetActive(_descFailures.TipperPositionFailure, DumpPosition(new DataBusObject(DataBusKey.DumpPosition, GetValue(DataBusKey.DumpPosition, 0f))));
            SetActive(_descFailures.AirPressureWarning, _isAirPressureWarning);
            SetActive(_descFailures.WaterOverheating, _isWaterOverheating);

            if (IsAnyFailure())
                StartCoroutine("Caution");
            else
            {
                _Caution = false;
                SetActive(_descFailures.Caution, state);
            }
        }

        private void ForceDisplayIndicators(bool state)
        {
            SetActive(_descFailures.TransmissionFailure, state);
            SetActive(_descFailures.Battery, state);
            SetActive(_descFailures.EngineFailure, state);
            SetActive(_descFailures.TransmissionOilFilterFailure, state);
            SetActive(_descFailures.EngineOilPressureWarning, state);
            SetActive(_descFailures.TipperPositionFailure, state);
            SetActive(_descFailures.AirPressureWarning, state);
            SetActive(_descFailures.WaterOverheating, state);
            _Caution = false;
            SetActive(_descFailures.Caution, state);
        }

        #region Engine status

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        #endregion Engine status

        #region Failures

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            // Only Breakdown payloads are handled. EngineFailure and Overheating ids update their
            // flag and icon, and caution is re-evaluated after every Breakdown payload, including
            // other ids.
            if (dataBusObject.Value is Breakdown)
            {
                bool isBrokenDown = ((Breakdown)dataBusObject.Value).IsBrokenDown;

                if (((Breakdown)dataBusObject.Value).Id == Id.EngineFailure)
                {
                    _isEngineFailure = isBrokenDown;
                    SetActive(_descFailures.EngineFailure, isBrokenDown);
                }
                if (((Breakdown)dataBusObject.Value).Id == Id.Overheating)
                {
                    _isWaterOverheating = isBrokenDown;
                    SetActive(_descFailures.WaterOverheating, isBrokenDown);
                }

                if (IsAnyFailure())
                    StartCoroutine("Caution");
                else
                    _Caution = false;
            }
        }

        #endregion Failures

        #region Caution

        /// <summary>
        /// Returns false when the bus holds no value for the key yet; otherwise returns the stored
        /// value cast to bool.
        /// </summary>
        bool TryRead(DataBusKey id)
        {
            return (databus.TryRead(id, out var busObject)) && (bool)busObject.Value;
        }

        /// <summary>
        /// Combines the stored flags with live bus reads of BatteryFailure and MotorOilPressure.
        /// Tipper position is not part of this check, so it never triggers caution.
        /// </summary>
        bool IsAnyFailure()
        {
            return _isTransmissionFailure ||
                   TryRead(DataBusKey.BatteryFailure) ||
                   _isEngineFailure ||
                   _isTransmissionOilFilterFailure ||
                   TryRead(DataBusKey.MotorOilPressure) ||
                   _isAirPressureWarning ||
                   _isWaterOverheating;
        }

        /// <summary>
        /// Hides the icon, sets the run flag, then toggles the icon every 0.3 s: on for 0.3 s, off
        /// for 0.3 s, a 0.6 s period. The icon is hidden once the flag is cleared.
        /// </summary>
        private IEnumerator Caution()
        {
            bool lastStatus = false;

            SetActive(_descFailures.Caution, false);
            _Caution = true;

            while (_Caution)
            {
                lastStatus = !lastStatus;
                SetActive(_descFailures.Caution, lastStatus);
                yield return new WaitForSeconds(0.3f);
            }

            SetActive(_descFailures.Caution, false);
        }

        #endregion Caution
        /// <summary>
        /// Stops any Caution loop started by name when the component is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            StopCoroutine("Caution");
        }
    }
}
