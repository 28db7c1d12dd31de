/*
 * Drives the failure warning lamps of a panel from ignition, engine-running and breakdown messages
 * on the data bus. Each breakdown write sets one boolean for its failure kind. While the key is
 * not -1 and no start-up animation runs, the matching lamps switch at once. Moving the key away
 * from -1 starts the InitialAnimation coroutine: it lights the red lamps for
 * InitialAnimationSeconds, then redraws every lamp from the stored flags through
 * DisplayIndicators. Returning the key to -1 stops the coroutine and darkens the lamps. Most
 * readings use a red lamp for the failure and a white lamp for normal, set as opposites.
 */
using TellaDor;
using TellaDor.HUD;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// OnIgnitionKey, OnEngineRunning, DisplayIndicators and ForceDisplayIndicators override hooks
    /// of GenericPanelHandler. The lamp objects come from a HDES_EX5500_Failures component on the
    /// same GameObject.
    /// </summary>
    public class EX5500FailuresHandler : GenericPanelHandler
    {
        /// <summary>
        /// Holds the lamp references. Every display method reads it, so InitializeComponent must
        /// set it before any bus callback arrives.
        /// </summary>
        private HDES_EX5500_Failures _descFailures;

        private bool _isEngineRunning;

        /// <summary>
        /// Last ignition key value seen. -1 is both the starting value and the dark state, so the
        /// first value other than -1 starts the animation.
        /// </summary>
        private int _keyState = -1;
        /// <summary>
        /// Failure flags, one per breakdown Id that OnVehicleBreakdown handles. They are stored
        /// even while lamps are not being updated, so DisplayIndicators can later redraw the real
        /// state.
        /// </summary>
        private bool _isCoolingLiquidFailure;
        private bool _isCoolingLiquidMissingSignal;
        private bool _LowMotorOilPreassure;
        private bool _isOilTemperatureFailure;
        private bool _isNoFuelFailure;
        private bool _isEngineFailure;
        private bool _isLowTransmissionOilTemperatureFailure;
        private bool _isHighHydraulicOilTemperatureFailure;
        private bool _isHighTracksTensionFailure;
        private bool _cautionCoroutineRunning = false;
        private bool _Caution;
        /// <summary>
        /// True while InitialAnimation holds the lamps on. The breakdown and key handlers check it
        /// so they do not overwrite the lamp test.
        /// </summary>
        private bool _isInitialAnimation;
        private IEnumerator cautionCoroutine;

        /// <summary>
        /// _descFailures is assigned before the base call, so any override reached during base
        /// setup already finds it set. Initialized is set last.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFailures = GetComponent<HDES_EX5500_Failures>();

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            // Each breakdown write on the bus reaches OnVehicleBreakdown. UnsubscribeToBus must
            // pass the same key and method to remove it.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, this.OnVehicleBreakdown);
        }
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, this.OnVehicleBreakdown);
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            // Cached for the transmission lamp. OnIgnitionKey lights that lamp when the engine is
            // off, and breakdowns update it only while the engine runs.
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        /// <summary>
        /// Small state machine on _keyState. From -1, any other value starts the lamp-test
        /// animation. From a value other than -1, going to -1 stops the animation and darkens the
        /// lamps. Moving to another value after the animation only refreshes the transmission lamp.
        /// Example: the values -1, 1, 2, -1 give nothing, then the animation, then a transmission
        /// refresh, then dark.
        /// </summary>
        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    // Started by method name because StopCoroutine("InitialAnimation") can only
                    // stop coroutines that were started by name.
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
            else if (_keyState != -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    // Lamps go dark first. Stopping the coroutine then keeps its pending
                    // DisplayIndicators call from relighting them after the wait.
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");

                    // Reset here because a stopped coroutine never reaches its own reset of this
                    // flag.
                    _isInitialAnimation = false;
                }
                else if(!_isInitialAnimation)
                {
                    // The lamp is lit when the engine is not running or the transmission breakdown
                    // is active. Example: engine off gives true; engine on with no failure gives
                    // false.
                    if (_descFailures.transmissionOilPressureLow != null) SetActive(_descFailures.transmissionOilPressureLow, !_isEngineRunning || _isLowTransmissionOilTemperatureFailure);

                }
            }
        }


        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            // The panel starts with every lamp off. Lamps light only through the key-driven
            // animation or through failures.
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// True when the bus float is at least 0.05, so 0.04 gives false and 0.05 gives true. The
        /// unboxing cast throws if the value is not a float.
        /// </summary>
        private bool DumpPosition(DataBusObject dataBusObject)
        {
            return ((float)dataBusObject.Value >= 0.05f);
        }

        /// <summary>
        /// Same key transitions as OnIgnitionKey, driven by the value of the given bus object.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
            else if (_keyState != -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");

                    _isInitialAnimation = false;
                    
                }
                else if (!_isInitialAnimation)
                {
                    if (_descFailures.transmissionOilPressureLow != null) SetActive(_descFailures.transmissionOilPressureLow, !_isEngineRunning || _isLowTransmissionOilTemperatureFailure);

                }
            }
        }

        /// <summary>
        /// Lamp test. It raises _isInitialAnimation, forces the lamps on, waits the given seconds,
        /// then clears the flag and redraws from the failure flags. Breakdowns that arrive during
        /// the wait only update their flags, and they appear in that final redraw.
        /// </summary>
        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;

            ForceDisplayIndicators(true);

            yield return new WaitForSeconds(seconds);

            _isInitialAnimation = false;

            // DisplayIndicators takes every lamp state from the failure flags alone.
            DisplayIndicators(false);
        }

      
        /// <summary>
        /// Cooling liquid has three lamps. Red shows high temperature and amber shows a missing
        /// signal. White is lit only when neither failure is set, so both failures at once light
        /// red and amber together.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {

            SetActive(_descFailures.oilPressureRed, _LowMotorOilPreassure);
            SetActive(_descFailures.oilPressureWhite, !_LowMotorOilPreassure);
            SetActive(_descFailures.coolingLiquidOverheatingRed, _isCoolingLiquidFailure);
            SetActive(_descFailures.coolingLiquidOverheatingAmbar, _isCoolingLiquidMissingSignal);
            SetActive(_descFailures.coolingLiquidOverheatingWhite, !_isCoolingLiquidMissingSignal && !_isCoolingLiquidFailure);
            SetActive(_descFailures.hydraulicTempRed, _isHighHydraulicOilTemperatureFailure);
            SetActive(_descFailures.hydraulicTempWhite, !_isHighHydraulicOilTemperatureFailure);
            SetActive(_descFailures.oilTemperatureRed, _isOilTemperatureFailure);
            SetActive(_descFailures.oilTemperatureWhite, !_isOilTemperatureFailure);
            SetActive(_descFailures.fuelLevelRed, _isNoFuelFailure);
            SetActive(_descFailures.fuelLevelWhite, !_isNoFuelFailure);
            SetActive(_descFailures.engineOverHeat, _isEngineFailure);
            SetActive(_descFailures.crawlerTension, _isHighTracksTensionFailure);
            SetActive(_descFailures.hydraulicTempRed, _isHighHydraulicOilTemperatureFailure);
        }
        
        /// <summary>
        /// With true, each red lamp and the engine, transmission and crawler lamps are lit, and the
        /// white and amber lamps are cleared. With false, everything listed goes dark. A group
        /// whose red lamp is null is skipped as a whole, including its white or amber lamp.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {

            if (_descFailures.coolingLiquidOverheatingRed != null)
            {
                SetActive(_descFailures.coolingLiquidOverheatingRed, state);
                SetActive(_descFailures.coolingLiquidOverheatingAmbar, false);
                SetActive(_descFailures.coolingLiquidOverheatingWhite, false);
            }

            if (_descFailures.oilPressureRed != null)
            {
                SetActive(_descFailures.oilPressureRed, state);
                SetActive(_descFailures.oilPressureWhite, false);

            }
            if (_descFailures.oilTemperatureRed != null)
            {
                SetActive(_descFailures.oilTemperatureRed, state);
                SetActive(_descFailures.oilTemperatureWhite, false);
            }
            if (_descFailures.fuelLevelRed != null)
            {
                SetActive(_descFailures.fuelLevelRed, state);
                SetActive(_descFailures.fuelLevelWhite, false);
            }

            SetActive(_descFailures.engineOverHeat, state);
            if (_descFailures.transmissionOilPressureLow != null) SetActive(_descFailures.transmissionOilPressureLow, state);

            _Caution = false;
            if (_descFailures.hydraulicTempRed != null)
            {
                SetActive(_descFailures.hydraulicTempRed, state);
                SetActive(_descFailures.hydraulicTempWhite, false);
            }
            if (_descFailures.crawlerTension != null)
            {
                SetActive(_descFailures.crawlerTension, state);
            }
        }


        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        /// <summary>
        /// The value must be a Breakdown. Its IsBrokenDown becomes the flag for its Id. The lamps
        /// change at once only when the key is not -1 and no animation runs; otherwise only the
        /// flag is stored for the next DisplayIndicators. Unknown Ids and values that are not a
        /// Breakdown change nothing.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
            {
                bool active = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighCoolingLiquidTemperature)
                {
                    _isCoolingLiquidFailure = active;
                    // Only the red and white lamps are set here. The amber lamp is handled under
                    // its own breakdown Id.
                    if (!_isInitialAnimation && _keyState != -1)
                    {
                        SetActive(_descFailures.coolingLiquidOverheatingRed, _isCoolingLiquidFailure);
                        SetActive(_descFailures.coolingLiquidOverheatingWhite, !_isCoolingLiquidFailure);
                    }
                }
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.MissingCoolingLiquidTemperatureFeedback)
                {
                    _isCoolingLiquidMissingSignal = active;
                    if (!_isInitialAnimation && _keyState != -1)
                    {
                        SetActive(_descFailures.coolingLiquidOverheatingAmbar, _isCoolingLiquidMissingSignal);
                        SetActive(_descFailures.coolingLiquidOverheatingWhite, !_isCoolingLiquidMissingSignal);
                    }
                }
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowMotorOilPreassure)
                {
                    _LowMotorOilPreassure = active;
                    if (!_isInitialAnimation && _keyState != -1)
                    {
                        SetActive(_descFailures.oilPressureRed, _LowMotorOilPreassure);
                        SetActive(_descFailures.oilPressureWhite, !_LowMotorOilPreassure);

                    }
                }
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighMotorOilTemperature)
                {
                    _isOilTemperatureFailure = active;
                    if (!_isInitialAnimation && _keyState != -1)
                    {
                        SetActive(_descFailures.oilTemperatureRed, _isOilTemperatureFailure);
                        SetActive(_descFailures.oilTemperatureWhite, !_isOilTemperatureFailure);
                    }
                }
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.NoFuel)
                {
                    _isNoFuelFailure = active;
                    if (!_isInitialAnimation && _keyState != -1)
                    {
                        SetActive(_descFailures.fuelLevelRed, _isNoFuelFailure);
                        SetActive(_descFailures.fuelLevelWhite, !_isNoFuelFailure);
                    }
                }
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.EngineFailure)
                {
                    _isEngineFailure = active;
                    if (!_isInitialAnimation && _keyState != -1)
                    {
                        SetActive(_descFailures.engineOverHeat, _isEngineFailure);
                    }
                }
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowTransmissionOilTemperature)
                {
                    _isLowTransmissionOilTemperatureFailure = active;
                    // This case checks the engine instead of the key state. With the engine off,
                    // the lamp stays as OnIgnitionKey left it.
                    if (!_isInitialAnimation && _isEngineRunning && _descFailures.transmissionOilPressureLow != null)
                    {
                        SetActive(_descFailures.transmissionOilPressureLow, _isLowTransmissionOilTemperatureFailure);
                    }
                }
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighHydraulicOilTemperature)
                {
                    _isHighHydraulicOilTemperatureFailure = active;
                    if (!_isInitialAnimation && _keyState != -1)
                    {
                        SetActive(_descFailures.hydraulicTempRed, _isHighHydraulicOilTemperatureFailure);
                        SetActive(_descFailures.hydraulicTempWhite, !_isHighHydraulicOilTemperatureFailure);
                    }
                }
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighTracksTension)
                {
                    _isHighTracksTensionFailure = active;
                    if (!_isInitialAnimation && _keyState != -1)
                    {
                        // The crawler tension and engine lamps have no white partner, so clearing
                        // the failure just turns them off.
                        SetActive(_descFailures.crawlerTension, _isHighTracksTensionFailure);
                    }
                }
            }
        }
    }
}
