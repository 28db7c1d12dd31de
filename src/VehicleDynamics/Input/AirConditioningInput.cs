/*
 * Feeds the air-conditioning component from four lever axes, a two-button fan speed selector and
 * an air switch. Init seeds every lever and the switch from the current inputs, so the component
 * starts out matching the controls. After that the levers and the switch follow input events,
 * while Update polls the fan buttons each frame and rewrites the switch as well.
 * SubscribeToInputEvents and UnsubscribeToInputEvents handle the same set of handlers, so any
 * handler added to one must also be added to the other.
 */
using TellaDor.Services;
using VehicleDynamics.ComponentBasedModel;
using Rewired;

namespace VehicleDynamics.Input
{
    public class AirConditioningInput : VehicleComponentInput<IAirConditioning>
    {
        /// <summary>
        /// Rewired action ids chosen in the inspector; the numbers here are only defaults.
        /// </summary>
        [ActionIdProperty(typeof(RewiredActions))]
        public int airLever1 = 556;
        [ActionIdProperty(typeof(RewiredActions))]
        public int airLever2 = 557;
        [ActionIdProperty(typeof(RewiredActions))]
        public int airLever3 = 558;
        [ActionIdProperty(typeof(RewiredActions))]
        public int airLever4 = 559;
        [ActionIdProperty(typeof(RewiredActions))]
        public int fanSpeed0 = 560;
        [ActionIdProperty(typeof(RewiredActions))]
        public int fanSpeed1 = 562;
        [ActionIdProperty(typeof(RewiredActions))]
        public int airSwitch = 561;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            component.SetAirLever1(inputService.GetAxis(airLever1));
            component.SetAirLever2(inputService.GetAxis(airLever2));
            component.SetAirLever3(inputService.GetAxis(airLever3));
            component.SetAirLever4(inputService.GetAxis(airLever4));
            component.SetAirSwitch(inputService.GetButton(airSwitch));
        }
        public override void Update()
        {
            // Fan speed has no event handlers; it is read only here, once per Update.
            component.SetFanSpeed(GetFanSpeedStatus());
            component.SetAirSwitch(inputService.GetButton(airSwitch));
        }

        protected override void SubscribeToInputEvents()
        {
            inputService.SubscribeButtonPressed(AirSwitchPressed, airSwitch);
            // The switch handler is hooked to both press and release and reads the held state, so
            // either edge sets the component to the switch's present position.
            inputService.SubscribeButtonReleased(AirSwitchPressed, airSwitch);
            inputService.SubscribeAxis(SetAirLever1, airLever1);
            inputService.SubscribeAxis(SetAirLever2, airLever2);
            inputService.SubscribeAxis(SetAirLever3, airLever3);
            inputService.SubscribeAxis(SetAirLever4, airLever4);            
        }
        protected override void UnsubscribeToInputEvents()
        {
            inputService.UnsubscribeButtonPressed(AirSwitchPressed, airSwitch);
            inputService.UnsubscribeButtonReleased(AirSwitchPressed, airSwitch);
            inputService.UnsubscribeAxis(SetAirLever1, airLever1);
            inputService.UnsubscribeAxis(SetAirLever2, airLever2);
            inputService.UnsubscribeAxis(SetAirLever3, airLever3);
            inputService.UnsubscribeAxis(SetAirLever4, airLever4);
        }

        /// <summary>
        /// Combines two buttons into four speeds, with fanSpeed0 as the high bit: neither held
        /// gives zero, only fanSpeed1 gives one, only fanSpeed0 gives two, and both give three.
        /// </summary>
        private FanSpeedState GetFanSpeedStatus()
        {
            bool fanSpeed0Pressed = inputService.GetButton(fanSpeed0);
            bool fanSpeed1Pressed = inputService.GetButton(fanSpeed1);

            if(!fanSpeed0Pressed)
            {
                if(!fanSpeed1Pressed)
                {
                    return FanSpeedState.zero;
                }
                else
                {
                    return FanSpeedState.one;
                }
            }
            else
            {
                if(!fanSpeed1Pressed)
                {
                    return FanSpeedState.two;
                }
                else
                {
                    return FanSpeedState.three;
                }
            }
        }


        private void AirSwitchPressed(InputEventData inputEventData)
        {
            bool status = inputService.GetButton(airSwitch);
            component.SetAirSwitch(status);
        }
        /// <summary>
        /// Lever handlers re-read the axis instead of using the event data, so the component always
        /// gets the current value of that lever.
        /// </summary>
        private void SetAirLever1(InputEventData inputEventData)
        {            
            component.SetAirLever1(inputService.GetAxis(airLever1));
        }
        private void SetAirLever2(InputEventData inputEventData)
        {            
            component.SetAirLever2(inputService.GetAxis(airLever2));
        }
        private void SetAirLever3(InputEventData inputEventData)
        {
            component.SetAirLever3(inputService.GetAxis(airLever3));
        }
        private void SetAirLever4(InputEventData inputEventData)
        {            
            component.SetAirLever4(inputService.GetAxis(airLever4));            
        }
    }
}
