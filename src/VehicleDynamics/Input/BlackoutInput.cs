/*
 * Mirrors two buttons onto the blackout component's dash and blackout flags through press and
 * release events rather than polling. Init seeds both flags from the buttons' current state, and
 * the subscribe and unsubscribe methods register and remove the same four handlers for the same
 * action ids.
 */
using Rewired;
using TellaDor.Services;
using VehicleDynamics;

namespace VehicleDynamics.Input
{
    public class BlackoutInput : VehicleComponentInput<IBlackout>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int Blackout = 531;

        [ActionIdProperty(typeof(RewiredActions))]
        public int Dash = 532;

        public override void Init(IVehicle v, IInputService inputService) {
            // The current button states are read after base initialisation, so a button already
            // held when the vehicle starts is reflected before any press event arrives.
            base.Init(v, inputService);
            component.SetDash(inputService.GetButton(Dash));
            component.SetBlackout(inputService.GetButton(Blackout));
        }

        protected override void SubscribeToInputEvents() {
            inputService.SubscribeButtonPressed(DashPressed, Dash);
            inputService.SubscribeButtonReleased(DashReleased, Dash);

            inputService.SubscribeButtonPressed(BlackoutPressed, Blackout);
            inputService.SubscribeButtonReleased(BlackoutReleased, Blackout);
        }
        protected override void UnsubscribeToInputEvents() {
            // Each removal must use the same handler and action id as its subscription, or that
            // handler stays registered.
            inputService.UnsubscribeButtonPressed(DashPressed, Dash);
            inputService.UnsubscribeButtonReleased(DashReleased, Dash);

            inputService.UnsubscribeButtonPressed(BlackoutPressed, Blackout);
            inputService.UnsubscribeButtonReleased(BlackoutReleased, Blackout);
        }

        private void BlackoutReleased(InputEventData inputEventData) {
            component.SetBlackout(false);
        }

        private void BlackoutPressed(InputEventData inputEventData) {
            component.SetBlackout(true);
        }

        private void DashReleased(InputEventData inputEventData) {
            component.SetDash(false);
        }

        private void DashPressed(InputEventData inputEventData) {
            component.SetDash(true);
        }
    }
}
