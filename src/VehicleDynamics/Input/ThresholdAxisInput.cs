using System;
using UnityEngine;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// An axis written to the vehicle data each physics step, read as 0 while its magnitude stays
    /// below the threshold.
    /// </summary>
    [Serializable]
    public class ThresholdAxisInput : AxisInput
    {
        [Range(0, 1)]
        public float threshold = 0.05f;

        public override void FixedUpdate()
        {
            float newValue = inputService.GetAxis(inputActionId);
            if (Mathf.Abs(newValue) < threshold)
                newValue = 0f;
            SetValue(axisId, Utils.Float2ODBII(newValue, 10000.0f));
        }
    }
}
