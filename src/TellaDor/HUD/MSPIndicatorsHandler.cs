using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the machinery gauge panels: needles eased to their value, segment bars, and the
    /// simulated readings (coolant, oil pressure and temperatures, 0..1 of their scale) shown by
    /// gauges that have no bus value. After the lamp test the panel shows its indications.
    /// </summary>
    public abstract class MSPIndicatorsHandler : GenericPanelHandler
    {
        public const float NeedleVelocity = 5f;

        protected int _keyState = -1;
        protected bool _isEngineRunning;
        protected bool _isInitialAnimation;

        protected float _fakeCoolingLiquidTemperature;
        protected float _fakeOilPressure;
        protected float _fakeOilTempereature;
        protected float _fakeOilHydraPressure;

        protected override int KeyState { get => _keyState; set => _keyState = value; }
        protected override bool IsEngineRunning { get => _isEngineRunning; set => _isEngineRunning = value; }
        protected override bool IsInitialAnimation { get => _isInitialAnimation; set => _isInitialAnimation = value; }

        /// <summary>
        /// The simulated readings start mid-scale with a little scatter.
        /// </summary>
        public virtual void Awake()
        {
            _fakeCoolingLiquidTemperature = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
            _fakeOilPressure = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
            _fakeOilTempereature = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
            _fakeOilHydraPressure = 0.5f + UnityEngine.Random.Range(0f, 0.1f);
        }

        protected override void DisplayIndicators(bool state)
        {
            base.DisplayIndicators(state);
            DisplayIndications(state);
        }

        /// <summary>
        /// The gauges' own readings; panels override it.
        /// </summary>
        protected virtual void DisplayIndications(bool state)
        {
        }

        /// <summary>
        /// Starts easing the needle to the value, read again each frame.
        /// </summary>
        protected virtual void RegisterNeedle(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            StartCoroutine(SmoothRotation(needle, needleValue));
        }

        protected IEnumerator SmoothRotation(AbstractHComponentDescriptor.Needle needle, Func<float> needleValue)
        {
            while (true)
            {
                float current = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
                float destination = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, needleValue)));
                SetRotation(needle.Pivot, Math.Abs(destination - current) < 0.1f ? destination : KeepAngleInBounds(Mathf.Lerp(current, destination, NeedleVelocity * Time.deltaTime)));
                yield return null;
            }
        }

        protected float CalculateNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            return Mathf.Clamp(value(), needle.MinValue, needle.MaxValue);
        }

        /// <summary>
        /// From MinValueRotation at the scale's minimum to the mirrored angle at its maximum.
        /// </summary>
        protected float CalculateRotation(AbstractHComponentDescriptor.Needle needle, float needleValue)
        {
            return Mathf.Lerp(needle.MinValueRotation, -needle.MinValueRotation, Mathf.InverseLerp(needle.MinValue, needle.MaxValue, needleValue));
        }

        protected float KeepAngleInBounds(float angle)
        {
            return Mathf.Repeat(angle + 180f, 360f) - 180f;
        }

        protected void SetRotation(Transform pivot, float angle)
        {
            if (pivot == null) return;
            var euler = pivot.localEulerAngles;
            pivot.localEulerAngles = new Vector3(euler.x, euler.y, angle);
        }

        /// <summary>
        /// Lights the segments up to the value's share of the scale while the key is on and the
        /// lamp test is over.
        /// </summary>
        protected void DrawBar(DataBusObject dataBusObject, Bar bar)
        {
            DrawBarFakeValues(Convert.ToSingle(dataBusObject.Value), bar);
        }

        protected void DrawBarFakeValues(float value, Bar bar)
        {
            if (_keyState == -1 || _isInitialAnimation) return;
            float share = Mathf.InverseLerp(bar.MinValue, bar.MaxValue, value);
            int lit = Mathf.CeilToInt(share * bar.BarComponents.Length);
            for (int i = 0; i < bar.BarComponents.Length; i++) SetActive(bar.BarComponents[i], i < lit);
        }

        protected void EnableBar(Image[] barComponents, bool state)
        {
            foreach (var component in barComponents) SetActive(component, state);
        }
    }
}
