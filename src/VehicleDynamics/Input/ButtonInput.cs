/*
 * Runs a single caller-supplied action whenever one configured button is pressed, through a press
 * subscription made in Init and removed in Dispose.
 */
using System;
using Rewired;
using TellaDor.Services;
using UnityEngine.Assertions;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ButtonInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int inputActionId;

        private Action action;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);

            inputService.SubscribeButtonPressed(OnButtonPressed, inputActionId);
        }

        public void SetAction(Action action)
        {
            this.action = action;
        }

        private void OnButtonPressed(InputEventData inputEventData)
        {
            // SetAction must be called before the first press; the assertion reports a missing
            // action only in builds where Unity assertions are enabled.
            Assert.IsNotNull(action);
            action.Invoke();
        }

        public override void Dispose()
        {
            inputService.UnsubscribeButtonPressed (OnButtonPressed, inputActionId);
        }
    }
}
