/*
 * Animates three gauges on top of the MSPIndicatorsHandler behaviour: fuel, water temperature and
 * hydraulic oil temperature, each shown as a needle and a filled bar. Fuel follows the FillRate
 * bus value, while both temperature gauges are driven to the constant 75. Needle motion runs in
 * coroutines recorded in NeedleCoroutines, so a new show or hide request can stop the earlier ones
 * before starting its own. Bars update only while the inherited _keyState is not -1 and no initial
 * animation is running. The exception is ForceDisplayIndicators, which writes the bar masks
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TellaDor.HUD
{
    public class BHPIndicatorsHandler : MSPIndicatorsHandler
    {
        /// <summary>
        /// Each needle coroutine started by RegisterNeedle or MoveNeedleToValue is added here, so
        /// StopNeedleCoroutines can reach every one of them.
        /// </summary>
        private List<IEnumerator> NeedleCoroutines = new List<IEnumerator>();
        HDES_BHP_Indicators _descIndicators;

        /// <summary>
        /// After base initialization, the needles are set straight to their minimum rotation and
        /// the bars are hidden, so the gauges start at rest.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        { 
            _descIndicators = GetComponent<HDES_BHP_Indicators>();

            base.InitializeComponent(screen, descriptor);
            SetRotation(_descIndicators.FuelNeedle.Pivot, _descIndicators.FuelNeedle.MinValueRotation);
            SetRotation(_descIndicators.WaterTemperatureNeedle.Pivot, _descIndicators.WaterTemperatureNeedle.MinValueRotation);
            SetRotation(_descIndicators.HydraulicOilTemperatureNeedle.Pivot, _descIndicators.HydraulicOilTemperatureNeedle.MinValueRotation);
            ForceDisplayIndicators(false);
        }

        protected override void SubscribeToBus ()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
        }

        protected override void UnsubscribeToBus ()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
        }

        #region Animation Methods
        protected override void DisplayIndications(bool state)
        {
            // Fuel uses the FillRate bus value, or 0 when none is available; both temperatures use
            // the fixed 75.
            DrawFuelBar(new DataBusObject(DataBusKey.FillRate, this.GetValue<float>(DataBusKey.FillRate, 0f)));
            DrawWaterTemperatureBarFakeValues(75);
            DrawHydraulicOilTemperatureBarFakeValues(75);
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            // EnableFilledBar writes mask fill 0 for true and 1 for false directly, without the
            // scaling done in DrawFilledBar.
            EnableFilledBar(_descIndicators.FuelBar, state);
            EnableFilledBar(_descIndicators.WaterTemperatureBar, state);
            EnableFilledBar(_descIndicators.HydraulicOilTemperatureBar, state);

            if (state)
            {
                // Earlier needle coroutines are stopped first so that two coroutines never rotate
                // the same pivot. True starts needles that keep following their value source;
                // false sends each needle back to its MinValue.
                StopNeedleCoroutines();
                RegisterNeedle(_descIndicators.FuelNeedle, () => NeedleValueFor(DataBusKey.FillRate));
                RegisterNeedle(_descIndicators.WaterTemperatureNeedle, () => 75);
                RegisterNeedle(_descIndicators.HydraulicOilTemperatureNeedle, () => 75);
            }
            else
            {
                StopNeedleCoroutines();
                MoveNeedleToValue(_descIndicators.FuelNeedle, () => _descIndicators.FuelNeedle.MinValue);
                MoveNeedleToValue(_descIndicators.WaterTemperatureNeedle, () => _descIndicators.WaterTemperatureNeedle.MinValue);
                MoveNeedleToValue(_descIndicators.HydraulicOilTemperatureNeedle, () => _descIndicators.HydraulicOilTemperatureNeedle.MinValue);
            }
        }
        #endregion

        #region Preset Animation Methods
        /// <summary>
        /// Key 0 with the engine stopped starts following needles, and key -1 returns them to
        /// minimum. Any other key value leaves the running coroutines as they are.
        /// </summary>
        void NeedlesAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                StopNeedleCoroutines();
                RegisterNeedle(_descIndicators.FuelNeedle, () => NeedleValueFor(DataBusKey.FillRate));
                RegisterNeedle(_descIndicators.WaterTemperatureNeedle, () => 75);
                RegisterNeedle(_descIndicators.HydraulicOilTemperatureNeedle, () => 75);
            }
            else if (_keyState == -1)
            {
                StopNeedleCoroutines();
                MoveNeedleToValue(_descIndicators.FuelNeedle, () => _descIndicators.FuelNeedle.MinValue);
                MoveNeedleToValue(_descIndicators.WaterTemperatureNeedle, () => _descIndicators.WaterTemperatureNeedle.MinValue);
                MoveNeedleToValue(_descIndicators.HydraulicOilTemperatureNeedle, () => _descIndicators.HydraulicOilTemperatureNeedle.MinValue);
            }
        }

        protected override void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {  
            // The coroutine is recorded in NeedleCoroutines before it starts, so
            // StopNeedleCoroutines can find it.
            IEnumerator coroutine = SmoothRotation(needle, needleValue);
            NeedleCoroutines.Add(coroutine);
            StartCoroutine(coroutine);
        }

        void MoveNeedleToValue(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {  
            IEnumerator coroutine = SmoothRotationToValue(needle, needleValue);
            NeedleCoroutines.Add(coroutine);
            StartCoroutine(coroutine);
        }

        void StopNeedleCoroutines()
        {
            foreach(IEnumerator coroutine in NeedleCoroutines)
            {
                StopCoroutine(coroutine);
            }
        }

        void OnDestroy()
        {
            // Stops every coroutine on this behaviour, needle coroutines included, when the object
            // is destroyed.
            StopAllCoroutines();
        }

        /// <summary>
        /// Moves a needle one frame at a time toward the rotation for needleValue and ends once it
        /// is within 0.1. The target is recomputed every frame, so a changing value is followed
        /// until it is reached. Each step covers the fraction NeedleVelocity * Time.deltaTime of
        /// the remaining distance. For example, going from 0 toward 90 with a fraction of 0.1, the
        /// needle moves to 9, then 17.1, and so on.
        /// </summary>
        protected IEnumerator SmoothRotationToValue(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, needleValue));
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));
                yield return null;
                // Within 0.1 the needle snaps to the target. currentValue keeps its last value,
                // which is already within 0.1, so the loop ends.
                if (Math.Abs(destinationValue - currentValue) < 0.1f)
                {
                    SetRotation(needle.Pivot, destinationValue);
                }
                else
                {
                    currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, NeedleVelocity * Time.deltaTime));
                    SetRotation(needle.Pivot, currentValue);
                }
            }
        }
        #endregion

        #region Draw Bar Methods
        void DrawFilledBar(DataBusObject dataBusObject, FilledBar bar)
        {
            // Draws only while the key is on and no initial animation is running; otherwise the
            // mask keeps its last fill.
            if (_keyState != -1 && !_isInitialAnimation)
            {
                float value = (float)dataBusObject.Value;
                float minValue = bar.MinValue;
                float maxValue = bar.MaxValue;
                // The minimum is subtracted from the value before dividing by the range; with a
                // range of 0-100 and value 25 it gives 0.25, and
                // the mask scale gets 0.75.
                float scaledVlaueToMin0Max1 = (value - minValue) / (maxValue - minValue);
                // The inverted 0-to-1 value is scaled into the bar's MinRotationValue to
                // MaxRotationValue range before it becomes the fill amount.
                bar.BarMask.fillAmount = MathUtils.Scale(1 - scaledVlaueToMin0Max1, 0, 1f, bar.MinRotationValue, bar.MaxRotationValue);
            }
        }

        void EnableFilledBar(FilledBar bar, bool state) {
            if (state)
                bar.BarMask.fillAmount = 0;
            else
                bar.BarMask.fillAmount = 1;
        }

        void DrawFuelBar(DataBusObject dataBusObject)
        {
            DrawFilledBar(dataBusObject, _descIndicators.FuelBar);
        }

        void DrawWaterTemperatureBar(DataBusObject dataBusObject)
        {
            DrawFilledBar(dataBusObject, _descIndicators.WaterTemperatureBar);
        }

        void DrawHydraulicOilTemperatureBar(DataBusObject dataBusObject)
        {
            DrawFilledBar(dataBusObject, _descIndicators.HydraulicOilTemperatureBar);
        }

        void DrawFilledBarFakeValues(float value, FilledBar bar)
        {
            // Uses the same mapping as DrawFilledBar but with a literal value: 75 on a 0-to-150
            // bar gives 0.5, and that is inverted and scaled.
            if (_keyState != -1 && !_isInitialAnimation)
            {
                float minValue = bar.MinValue;
                float maxValue = bar.MaxValue;
                float scaledVlaueToMin0Max1 = (value - minValue) / (maxValue - minValue);
                bar.BarMask.fillAmount = MathUtils.Scale(1 - scaledVlaueToMin0Max1, 0, 1f, bar.MinRotationValue, bar.MaxRotationValue);
            }
        }

        void DrawWaterTemperatureBarFakeValues(float value)
        {
            DrawFilledBarFakeValues(value, _descIndicators.WaterTemperatureBar);
        }

        void DrawHydraulicOilTemperatureBarFakeValues(float value)
        {
            DrawFilledBarFakeValues(value, _descIndicators.HydraulicOilTemperatureBar);
        }
        #endregion
    }
}
