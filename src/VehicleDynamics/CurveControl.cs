/*
 * Holds an input curve and the last value passed through it; RawValue changes only when Update is
 * called.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Maps a 0..1 control value through a curve.
    /// </summary>
    [Serializable]
    public class CurveControl
    {
        public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        public float RawValue { get; private set; }

        public void Update(float value)
        {
            RawValue = curve.Evaluate(value);
        }

        /// <summary>
        /// Restores the identity curve as well as zeroing the output, which discards any curve set
        /// in the inspector.
        /// </summary>
        public void Reset()
        {
            curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            RawValue = 0f;
        }
    }
}
