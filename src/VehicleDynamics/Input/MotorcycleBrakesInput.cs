using System;
using Rewired;
using UnityEngine;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// The front brake lever and the rear brake pedal: the harder of the two brakes the bike.
    /// </summary>
    [Serializable]
    public class MotorcycleBrakesInput : BrakesInput
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int frontBrakeAxis = 1;

        protected override void SetBrake()
        {
            component.RearBrake = inputService.GetAxis(brakeAxis);
            component.FrontBrake = inputService.GetAxis(frontBrakeAxis);
            component.SetBrakesInput(Mathf.Max(component.RearBrake, component.FrontBrake));
        }
    }
}
