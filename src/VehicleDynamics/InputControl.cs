using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Integrates a -1..1 input into a 0..1 value at a fixed rate per second; Delta is the last
    /// step's change.
    /// </summary>
    [Serializable]
    public class InputControl
    {
        public float rate = 0.25f;

        public float RawValue { get; private set; }
        public float Delta { get; private set; }

        public void Init()
        {
            ResetValues();
        }

        public void Update(float input, float deltaTime)
        {
            float previous = RawValue;
            RawValue = Mathf.Clamp01(RawValue + Mathf.Clamp(input, -1f, 1f) * rate * deltaTime);
            Delta = RawValue - previous;
        }

        public void ResetValues()
        {
            RawValue = 0f;
            Delta = 0f;
        }

        public void Reset()
        {
            rate = 0.25f;
            ResetValues();
        }
    }
}
