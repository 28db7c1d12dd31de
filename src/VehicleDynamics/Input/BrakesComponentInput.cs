/*
 * Polls the brake and hand-brake axes each frame and writes them to the brakes component once it
 * is ready.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BrakesComponentInput : VehicleComponentInput<IVehicleBrakes>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int BrakeAxis = 0;

        [ActionIdProperty(typeof(RewiredActions))]
        public int HandBrakeAxis = 29;

        private float _maxTorque;

        public override void Init(IVehicle v, IInputService input)
        {
            base.Init(v, input);
            _maxTorque = component.NormalizedBrakeTorque;
        }

        public override void Update()
        {
            if (!isReady) return;

            float normalizedBrakeTorque = inputService.GetAxis(BrakeAxis);
            float normalizedHandBrakeTorque = inputService.GetAxis(HandBrakeAxis);

            // Service brake torque takes the larger of the two axes, so pulling the hand brake
            // also brakes; for example, brake 0.2 and hand brake 0.6 give 0.6.
            component.NormalizedBrakeTorque =
                normalizedBrakeTorque > normalizedHandBrakeTorque
                    ? normalizedBrakeTorque
                    : normalizedHandBrakeTorque;
            // Any hand-brake value above zero counts as engaged.
            component.HandBrakeEngaged = normalizedHandBrakeTorque > 0f;
            component.NormalizedHandBrakeTorque = normalizedHandBrakeTorque;
        }
    }
}
