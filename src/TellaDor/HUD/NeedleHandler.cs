using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// The needle arithmetic of the dials: a value within the needle's scale turns the pivot from
    /// MinValueRotation at the scale's minimum to the mirrored angle at its maximum (electric
    /// dials: from 0 at value 0 towards MinValueRotation for negative values and its mirror for
    /// positive ones). NeedleVelocity is how fast eased needles close on their target.
    /// </summary>
    public class NeedleHandler
    {
        public float NeedleVelocity { get; private set; }

        public NeedleHandler(float needleSpeed, IDataBusService databus, ICoroutineService coroutineService)
        {
            NeedleVelocity = needleSpeed;
        }

        public NeedleHandler(float needleSpeed, TellaDor.Services.Telemetry.ITelemetryService telemetry, ICoroutineService coroutineService)
        {
            NeedleVelocity = needleSpeed;
        }

        /// <summary>
        /// The value clamped to the needle's scale.
        /// </summary>
        public float CalculateNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            return Mathf.Clamp(value(), needle.MinValue, needle.MaxValue);
        }

        public float CalculateElectricNeedleValue(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            return Mathf.Clamp(value(), needle.MinValue, needle.MaxValue);
        }

        public float CalculateRotation(AbstractHComponentDescriptor.Needle needle, float needleValue)
        {
            float t = Mathf.InverseLerp(needle.MinValue, needle.MaxValue, needleValue);
            return Mathf.Lerp(needle.MinValueRotation, -needle.MinValueRotation, t);
        }

        public float CalculateRotationElectricNegativeValues(AbstractHComponentDescriptor.Needle needle, float needleValue)
        {
            return needle.MinValue == 0 ? 0 : needle.MinValueRotation * Mathf.Clamp01(needleValue / needle.MinValue);
        }

        public float CalculateRotationElectricPositiveValues(AbstractHComponentDescriptor.Needle needle, float needleValue)
        {
            return needle.MaxValue == 0 ? 0 : -needle.MinValueRotation * Mathf.Clamp01(needleValue / needle.MaxValue);
        }

        /// <summary>
        /// The angle within -180..180 degrees.
        /// </summary>
        public float KeepAngleInBounds(float angle)
        {
            return Mathf.Repeat(angle + 180f, 360f) - 180f;
        }

        public void SetRotation(Transform pivot, float angle)
        {
            if (pivot == null) return;
            var euler = pivot.localEulerAngles;
            pivot.localEulerAngles = new Vector3(euler.x, euler.y, angle);
        }

        /// <summary>
        /// Eases the needle to the value's angle each frame and stops within 0.1 degree; the value
        /// is read again each frame.
        /// </summary>
        public IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            float destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, value)));
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                yield return CoroutineUtils.WaitForTheNextFrame();
                destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, value)));
                currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, NeedleVelocity * Time.deltaTime));
                SetRotation(needle.Pivot, currentValue);
            }
        }
    }
}
