/*
 * Polls the brake, hand-brake and inching pedal axes once ready and writes them to the brakes
 * component.
 */
using System;
using Rewired;
using TellaDor.Services;
using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class FFBrakeActuatorInput : VehicleComponentInput<IVehicleBrakes>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int BrakeAxis = 0;
        [ActionIdProperty(typeof(RewiredActions))]
        public int HandBrakeAxis = 29;
        [ActionIdProperty(typeof(RewiredActions))]
        public int InchingPedalInput = 439;

        public override void Init(IVehicle v, IInputService input)
        {
            base.Init(v, input);
        }

        public override void Update()
        {
            if (!isReady) return;

            float normalizedBrakeTorque = inputService.GetAxis(BrakeAxis);
            float normalizedHandBrakeTorque = inputService.GetAxis(HandBrakeAxis);
            float normalizedInchingPedal = inputService.GetAxis(InchingPedalInput);

            component.NormalizedHandBrakeTorque = normalizedHandBrakeTorque;
            // The inching pedal also brakes: service torque is the larger of brake and inching, so
            // brake 0.1 and inching 0.7 give 0.7. The hand brake is kept separate and counts as
            // engaged above zero.
            component.NormalizedBrakeTorque = Mathf.Max(normalizedBrakeTorque, normalizedInchingPedal);
            component.HandBrakeEngaged = normalizedHandBrakeTorque > 0f;
        }
    }
}
