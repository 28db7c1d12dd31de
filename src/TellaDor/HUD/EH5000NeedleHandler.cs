/*
 * Animates four HUD gauge needles (cooling liquid temperature, oil pressure, oil temperature and
 * fill rate), each driven by one endless coroutine per pivot, and switches between ON and OFF
 * image sets. ForceDisplayIndicators picks the mode. Showing starts routines that track the fake
 * fields and the fill-rate bus value, while hiding starts routines that settle the ON needles at
 * their minimum. Every routine passes through ReplaceNeedleRoutine, so _needleRoutines holds one
 * per pivot and NeedleCoroutines mirrors it; StopNeedleCoroutines empties both. Breakdown events
 * from the data bus rewrite a fake field and restart only that needle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// EH5000/EC5000(Pseudo-anal贸gico)/EH5000 - GENESIS - Needles Handler
    /// </summary>
    public class EH5000NeedleHandler : MSPIndicatorsHandler
    {  
        // -----
        // Variables
            private HDES_EH5000_Needles _descIndicators;

            /// <summary>
            /// Every routine added here is also recorded in _needleRoutines under its pivot.
            /// ReplaceNeedleRoutine drops a pivot's old entry before the new one is added, so this
            /// list does not keep replaced routines.
            /// </summary>
            private List <IEnumerator> NeedleCoroutines = new List<IEnumerator>(); //List of coroutines to stop on illumination invert

            /// <summary>
            /// The routine currently driving each pivot, so a new routine for that pivot replaces it.
            /// </summary>
            private Dictionary<Transform, IEnumerator> _needleRoutines = new Dictionary<Transform, IEnumerator>();

            /// <summary>
            /// Per-needle multipliers on the lerp rate in SmoothRotationToValue, set once in Awake.
            /// A needle at 0.85 closes its gap 15% slower per frame than one at 1.
            /// </summary>
            private float _coolLiqNeedleSpeed;
            private float _oilPressureNeedleSpeed;
            private float _oilTemperatureNeedleSpeed;
            private float _fuelNeedleSpeed;

            /// <summary>
            /// Base lerp rate per second. Example: at 0.02 s per frame and a needle speed of 0.9
            /// the factor is 1.5 × 0.02 × 0.9 = 0.027, so a needle 100° from its target moves 2.7°
            /// that frame and less on each following frame as the gap shrinks.
            /// </summary>
            private float _needleVelocity = 1.5f;
        // -----

        //----------------------------------------------
        #region Zenject and Unity Initializers

        /// <summary>
        /// Assign a slightly different speed to each needle
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            // The float overload of UnityEngine.Random.Range can return either bound, so each
            // multiplier lies in [0.85, 1]. It is drawn anew on every Awake, which keeps the four
            // needles from moving in step.
            _coolLiqNeedleSpeed = UnityEngine.Random.Range(0.85f, 1f);
            _oilPressureNeedleSpeed = UnityEngine.Random.Range(0.85f, 1f);
            _oilTemperatureNeedleSpeed = UnityEngine.Random.Range(0.85f, 1f);
            _fuelNeedleSpeed = UnityEngine.Random.Range(0.85f, 1f);
        }
        #endregion
        //--------------------------------------

        //--------------------------------------
        #region Read from RM Config
    
            /// <summary>
            /// Initialize UI components for needles pool
            /// </summary>
            /// <param name="screen"></param>
            /// <param name="descriptor"></param>
            public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
            {
                _descIndicators = GetComponent<HDES_EH5000_Needles>();

                // init base not before needles init:
                base.InitializeComponent(screen, descriptor);

                SetRotation(_descIndicators.coolingLiqNeedleON.Pivot, _descIndicators.coolingLiqNeedleON.MinValueRotation); 
                SetRotation(_descIndicators.oilPressureNeedleON.Pivot, _descIndicators.oilPressureNeedleON.MinValueRotation); 
                SetRotation(_descIndicators.oilTempNeedleON.Pivot, _descIndicators.oilTempNeedleON.MinValueRotation); 
                SetRotation(_descIndicators.fuelNeedleON.Pivot, _descIndicators.fuelNeedleON.MinValueRotation); 
                
                SetRotation(_descIndicators.coolingLiqNeedleOFF.Pivot, _descIndicators.coolingLiqNeedleOFF.MinValueRotation); 
                SetRotation(_descIndicators.oilPressureNeedleOFF.Pivot, _descIndicators.oilPressureNeedleOFF.MinValueRotation); 
                SetRotation(_descIndicators.oilTempNeedleOFF.Pivot, _descIndicators.oilTempNeedleOFF.MinValueRotation); 
                SetRotation(_descIndicators.fuelNeedleOFF.Pivot, _descIndicators.fuelNeedleOFF.MinValueRotation); 

                ForceDisplayIndicators(false);
                
                Initialized = true;
            }

            /// <summary>
            /// Subscribe to a bybus to initialize component
            /// </summary>
            protected override void SubscribeToBus()
            {
                base.SubscribeToBus();

                // Paired with the removal in UnsubscribeToBus using the same method group. In this
                // class the breakdown callback is the only place the fake gauge fields are
                // rewritten.
                databus.SubscribeOnChangeValue(DataBusKey.Breakdown,  OnVehicleBreakdown);
            }

            /// <summary>
            /// Unsubscribe to a bybus
            /// </summary>
            protected override void UnsubscribeToBus()
            {
                base.UnsubscribeToBus(); 

                databus.UnsubscribeOnChangeValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            }

            /// <summary>
            /// Only for MSP GENESIS
            /// </summary>
            /// <param name="state"></param>
            protected override void DisplayIndications(bool state)
            {
                // The two sets are always given opposite states: false shows the ON images and
                // hides the OFF ones, and true does the reverse.
                SetActive(_descIndicators.coolingLiqNeedleImageON,  !state);
                SetActive(_descIndicators.oilPressureNeedleImageON, !state);
                SetActive(_descIndicators.oilTempNeedleImageON,     !state);
                SetActive(_descIndicators.fuelNeedleImageON,        !state);

                SetActive(_descIndicators.coolingLiqNeedleImageOFF,  state);
                SetActive(_descIndicators.oilPressureNeedleImageOFF, state);
                SetActive(_descIndicators.oilTempNeedleImageOFF,     state);
                SetActive(_descIndicators.fuelNeedleImageOFF,        state);
            }

            /// <summary>
            /// Only for MSP GENESIS
            /// </summary>
            /// <param name="state"></param>
            protected override void ForceDisplayIndicators(bool state)
            {
                // The flag is inverted here. Forcing the indicators on (true) calls
                // DisplayIndications(false), which shows the ON images; forcing them off shows the
                // OFF images.
                DisplayIndications(!state);

                if (state)
                {    
                    // Every existing routine is stopped first so the new set starts from an empty
                    // list. The four routines read their sources through lambdas, so later changes
                    // to the fake fields or the fill-rate value move the needles without a
                    // restart.
                    StopNeedleCoroutines();

                    RegisterNeedle(_descIndicators.coolingLiqNeedleON,  () => _fakeCoolingLiquidTemperature, _coolLiqNeedleSpeed);
                    RegisterNeedle(_descIndicators.oilPressureNeedleON,  () => _fakeOilPressure, _oilPressureNeedleSpeed);
                    RegisterNeedle(_descIndicators.oilTempNeedleON,     () => _fakeOilTempereature, _oilTemperatureNeedleSpeed);
                    RegisterNeedle(_descIndicators.fuelNeedleON,                         () => NeedleValueFor(DataBusKey.FillRate), _fuelNeedleSpeed);
                }
                else
                {
                    // Off path: the ON needles are steered back to their descriptors' MinValue.
                    // The routines keep running after they arrive and hold the minimum until
                    // stopped or replaced.
                    StopNeedleCoroutines();
    
                    MoveNeedleToValue(_descIndicators.coolingLiqNeedleON,  () => _descIndicators.coolingLiqNeedleON.MinValue, _coolLiqNeedleSpeed);
                    MoveNeedleToValue(_descIndicators.oilPressureNeedleON,  () => _descIndicators.oilPressureNeedleON.MinValue, _oilPressureNeedleSpeed);
                    MoveNeedleToValue(_descIndicators.oilTempNeedleON,     () => _descIndicators.oilTempNeedleON.MinValue, _oilTemperatureNeedleSpeed);
                    MoveNeedleToValue(_descIndicators.fuelNeedleON,                     () => _descIndicators.fuelNeedleON.MinValue, _fuelNeedleSpeed);
                }

                // Indicator bars follow the forced state directly, without the inversion applied
                // to the needle images.
                foreach (var indicatorBar in _descIndicators.indicatorBars)
                {
                    SetActive(indicatorBar, state);
                }
            }

            /// <summary>
            /// Animate needles depending on the ignition key state
            /// </summary>
            /// <param name="dataBusObject"></param>
            void NeedlesAnimation(DataBusObject dataBusObject)
            {
                if (_keyState == 0 && !_isEngineRunning)
                {
                    StopNeedleCoroutines();

                    RegisterNeedle(_descIndicators.coolingLiqNeedleON,  () => _fakeCoolingLiquidTemperature, _coolLiqNeedleSpeed);
                    RegisterNeedle(_descIndicators.oilPressureNeedleON,  () => _fakeOilPressure, _oilPressureNeedleSpeed);
                    RegisterNeedle(_descIndicators.oilTempNeedleON,     () => _fakeOilTempereature, _oilTemperatureNeedleSpeed);
                    RegisterNeedle(_descIndicators.fuelNeedleON,                             () => NeedleValueFor(DataBusKey.FillRate), _fuelNeedleSpeed);
                }
                else if (_keyState == -1)
                {
                    StopNeedleCoroutines();
                    
                    MoveNeedleToValue(_descIndicators.coolingLiqNeedleON,  () => _descIndicators.coolingLiqNeedleON.MinValue, _coolLiqNeedleSpeed);
                    MoveNeedleToValue(_descIndicators.oilPressureNeedleON,  () => _descIndicators.oilPressureNeedleON.MinValue, _oilPressureNeedleSpeed);
                    MoveNeedleToValue(_descIndicators.oilTempNeedleON,     () => _descIndicators.oilTempNeedleON.MinValue, _oilTemperatureNeedleSpeed);
                    MoveNeedleToValue(_descIndicators.fuelNeedleON,                             () => _descIndicators.fuelNeedleON.MinValue, _fuelNeedleSpeed);
                }
            }

            /// <summary>
            /// Store coroutine for later stop and execute immediately
            /// </summary>
            /// <param name="Needle"></param> <param name="needleValue"></param> <param name="speed"></param>
            void RegisterNeedle (AbstractHComponentDescriptor.Needle needle, Func<float> needleValue, float needleSpeed = 1)
            {
                // Creating the iterator runs none of its body; nothing executes until
                // StartCoroutine below.
                IEnumerator routineNeedle = SmoothRotationToValue(needle, needleValue, needleSpeed);
                // Stops any routine already turning this pivot. Without this step two endless
                // routines would write the same pivot every frame and fight over its angle.
                ReplaceNeedleRoutine(needle.Pivot, routineNeedle);
                NeedleCoroutines.Add(routineNeedle);
                // The same IEnumerator instance is stored in both collections, and that instance
                // is what StopCoroutine later uses to stop it.
                StartCoroutine(routineNeedle);
            }

            /// <summary>
            /// Move needle to a value, storing the routine for later stop
            /// </summary>
            /// <param name="Needle"></param> <param name="needleValue"></param> <param name="speed"></param>
            void MoveNeedleToValue (AbstractHComponentDescriptor.Needle needle, Func<float> needleValue, float needleSpeed)
            {
                // Same steps as RegisterNeedle. The only difference is that needleSpeed has no
                // default here, so every caller passes a needle's multiplier.
                IEnumerator routineNeedle = SmoothRotationToValue(needle, needleValue, needleSpeed);
                ReplaceNeedleRoutine(needle.Pivot, routineNeedle);
                NeedleCoroutines.Add(routineNeedle);
                StartCoroutine(routineNeedle);
            }

            /// <summary>
            /// Helper method to stop all coroutines started for needles
            /// </summary>
            void StopNeedleCoroutines()
            {
                // StopCoroutine is called with the stored IEnumerator instances, the only handle
                // this class keeps for the routines it started.
                foreach (var routine in NeedleCoroutines)
                {
                    StopCoroutine(routine);
                }

                NeedleCoroutines.Clear();
                // Clearing the per-pivot map as well keeps it in step with the emptied list, so
                // the next ReplaceNeedleRoutine finds no stale entry.
                _needleRoutines.Clear();
            }

            /// <summary>
            /// Stops the routine already driving this pivot and records the new one in its place
            /// </summary>
            private void ReplaceNeedleRoutine(Transform pivot, IEnumerator routine)
            {
                IEnumerator previous;
                // A pivot with no entry (its first routine, or any routine after
                // StopNeedleCoroutines) skips the stop. Otherwise the old routine is stopped and
                // removed from the list.
                if (_needleRoutines.TryGetValue(pivot, out previous))
                {
                    StopCoroutine(previous);
                    NeedleCoroutines.Remove(previous);
                }
                // Indexer assignment adds or overwrites, so a pivot seen twice keeps only the
                // newest routine.
                _needleRoutines[pivot] = routine;
            }

            /// <summary>
            /// Base method to animate needles movement
            /// </summary>
            /// <param name="needle"></param>
            /// <param name="needleValue"></param>
            /// <returns></returns>
            protected IEnumerator SmoothRotationToValue(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue, float needleSpeed)
            {
                // Each new routine idles for 0.2 s before reading the pivot. During that time a
                // replaced needle stays at the angle where the stopped routine left it.
                yield return new WaitForSeconds(0.2f);

                // Starting from the pivot's actual angle lets a replacement routine continue from
                // wherever the previous one stopped instead of jumping.
                float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
                float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));

                while (true)
                {
                    // The destination is recomputed from the delegate every frame, so the loop
                    // follows changes in the source value; the value computed before the loop is
                    // overwritten here before any use.
                    destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));

                    yield return null;

                    // Within 0.1° the needle is snapped onto the destination and the loop waits
                    // for the next frame. The routine never exits, so it keeps tracking until
                    // stopped or replaced.
                    if (Math.Abs(destinationValue - currentValue) < 0.1f)
                    {
                        SetRotation(needle.Pivot, destinationValue);
                        continue;
                    }

                    // Mathf.Lerp clamps its factor to [0, 1], so each frame closes that fraction
                    // of the remaining gap: the needle moves fast when far off and slows near the
                    // target. Example: current 10°, destination 60° and factor 0.03 give 10 + 50 ×
                    // 0.03 = 11.5°.
                    currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleVelocity * Time.deltaTime * needleSpeed));
                    SetRotation(needle.Pivot, currentValue);
                }
            }

            /// <summary>
            /// Update method of filled bar element
            /// </summary>
            /// <param name="dataBusObject"></param>
            /// <param name="bar"></param>
            void DrawFilledBar(DataBusObject dataBusObject, FilledBar bar)
            {
                if (_keyState == -1 || _isInitialAnimation)
                    return;
            
                var value = (float)dataBusObject.Value;
                var min = bar.MinValue;
                var max = bar.MaxValue;

                //normalize
                var normValue = (value - min) / (max - min);

                //scale 2
                bar.BarMask.fillAmount = MathUtils.Scale(1 - normValue, 0, 1, bar.MinRotationValue, bar.MaxRotationValue);
            }

            /// <summary>
            /// Callback for vehicle breakdowns
            /// </summary>
            /// <param name="dataBusObject"></param>
            void OnVehicleBreakdown(DataBusObject dataBusObject)
            {
                // Bus values that are not a Breakdown are ignored. For whichever Id matches,
                // IsBrokenDown chooses between the breakdown reading and a normal reading.
                if (dataBusObject.Value is Breakdown)
                {
                    var state = ((Breakdown)dataBusObject.Value).IsBrokenDown;

                    //Cooling temp
                    if (((Breakdown)dataBusObject.Value).Id == Id.HighCoolingLiquidTemperature)
                    {
                       
                        if (state)
                        {
                            // An overheating breakdown pins the target at 1, the highest fake
                            // value used in this method.
                            _fakeCoolingLiquidTemperature = 1f;
                        }
                        
                        if (!state)
                        {
                            // On recovery the target is a normal-looking reading between 0.5 and
                            // 0.6, for example 0.5 + 0.07 = 0.57, drawn fresh each time the
                            // breakdown clears.
                            _fakeCoolingLiquidTemperature = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
                        }
                        
                        // The new routine replaces the one already driving this needle.
                        MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => _fakeCoolingLiquidTemperature, _coolLiqNeedleSpeed);
                    }

                    if (((Breakdown)dataBusObject.Value).Id == Id.MissingCoolingLiquidTemperatureFeedback)
                    {
                        if (state)
                        {
                            // Lost feedback drops the same cooling needle to 0, whereas
                            // overheating sends it to 1.
                            _fakeCoolingLiquidTemperature = 0f;
                        }
                        
                        if (!state)
                        {
                            _fakeCoolingLiquidTemperature = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
                        }
                        
                        MoveNeedleToValue(_descIndicators.coolingLiqNeedleON, () => _fakeCoolingLiquidTemperature, _coolLiqNeedleSpeed);
                    }

                    //Oil pressure
                    if (((Breakdown)dataBusObject.Value).Id == Id.LowMotorOilPreassure)
                    {
                        if (state)
                        {
                            // Low oil pressure drives the fake pressure to 0. Clearing restores a
                            // value from 0.5 to 0.6, as for the cooling needle.
                            _fakeOilPressure = 0f;
                        }
                        
                        if (!state)
                        {
                            _fakeOilPressure = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
                        }
                        
                        MoveNeedleToValue(_descIndicators.oilPressureNeedleON, () => _fakeOilPressure, _oilPressureNeedleSpeed);
                    }

                    //Oil temp
                    if (((Breakdown)dataBusObject.Value).Id == Id.HighMotorOilTemperature)
                    {
                        if (state)
                        { 
                            _fakeOilTempereature = 1f;
                        }
                        
                        if (!state)
                        {
                            _fakeOilTempereature = 0.5f +  UnityEngine.Random.Range(0f, 0.1f);
                        }

                        
                        // Replaces only the oil-temperature routine; the other three needles keep
                        // their running routines.
                        MoveNeedleToValue(_descIndicators.oilTempNeedleON, () => _fakeOilTempereature, _oilTemperatureNeedleSpeed);
                    }

                    
                }
            }
        #endregion
        //--------------------------------------
    }
}
