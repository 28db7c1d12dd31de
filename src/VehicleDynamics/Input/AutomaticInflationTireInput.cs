/*
 * Drives the tire pressure emulator from three latching switches and four preset buttons. Init
 * reads the current switch states, and the subscribed handlers then keep the system enable, load
 * and stand-by flags equal to their held buttons. The preset buttons select a Road, Trail, Sand or
 * Critic TirePressureType through SetInput. The subscribe and unsubscribe lists pair up one to one
 * and must be kept in step.
 */
using TellaDor.Services;
using Rewired;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.Input
{
    public class AutomaticInflationTireInput : VehicleComponentInput<ITirePressureEmulatorComponent>
    {
        /// <summary>
        /// Rewired action ids chosen in the inspector; the numbers here are only defaults.
        /// </summary>
        [ActionIdProperty(typeof(RewiredActions))]
        public int inflationOn = 571;
        [ActionIdProperty(typeof(RewiredActions))]
        public int roadTirePressure = 576;
        [ActionIdProperty(typeof(RewiredActions))]
        public int trailTirePressure = 577;
        [ActionIdProperty(typeof(RewiredActions))]
        public int sandTirePressure = 578;
        [ActionIdProperty(typeof(RewiredActions))]
        public int criticTirePressure = 570;
        [ActionIdProperty(typeof(RewiredActions))]
        public int inflationLoad = 574;
        [ActionIdProperty(typeof(RewiredActions))]
        public int inflationStandBy = 575;


        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            // The system starts from the current state of the latching switches.
            component.SetEnableSystem(inputService.GetButton(inflationOn));
            component.SetInflationLoad(inputService.GetButton(inflationLoad));
            component.SetInflationStandBy(inputService.GetButton(inflationStandBy));
        }

        protected override void SubscribeToInputEvents()
        {
            // Each latching switch gets the same handler on press and on release, and that handler
            // reads GetButton, so on either edge the component receives the switch's present
            // position rather than a toggle.
            inputService.SubscribeButtonPressed(SetEnableSystem, inflationOn);
            inputService.SubscribeButtonReleased(SetEnableSystem, inflationOn);
            inputService.SubscribeButtonPressed(SetInflationLoad, inflationLoad);
            inputService.SubscribeButtonReleased(SetInflationLoad, inflationLoad);
            inputService.SubscribeButtonPressed(SetInflationStandBy, inflationStandBy);
            inputService.SubscribeButtonReleased(SetInflationStandBy, inflationStandBy);
            // Preset buttons are hooked to press only: each press selects its preset once, release
            // does nothing, and pressing the same button again just repeats SetInput with the same
            // type.
            inputService.SubscribeButtonPressed(RoadTirePressurePressed, roadTirePressure);
            inputService.SubscribeButtonPressed(TrailTirePressurePressed, trailTirePressure);
            inputService.SubscribeButtonPressed(SandTirePressurePressed, sandTirePressure);
            inputService.SubscribeButtonPressed(CriticTirePressurePressed, criticTirePressure);
        }

        protected override void UnsubscribeToInputEvents()
        {
            inputService.UnsubscribeButtonPressed(SetEnableSystem, inflationOn);
            inputService.UnsubscribeButtonReleased(SetEnableSystem, inflationOn);
            inputService.UnsubscribeButtonPressed(SetInflationLoad, inflationLoad);
            inputService.UnsubscribeButtonReleased(SetInflationLoad, inflationLoad);
            inputService.UnsubscribeButtonPressed(SetInflationStandBy, inflationStandBy);
            inputService.UnsubscribeButtonReleased(SetInflationStandBy, inflationStandBy);
            // Presets have no release subscription to remove, matching SubscribeToInputEvents.
            inputService.UnsubscribeButtonPressed(RoadTirePressurePressed, roadTirePressure);
            inputService.UnsubscribeButtonPressed(TrailTirePressurePressed, trailTirePressure);
            inputService.UnsubscribeButtonPressed(SandTirePressurePressed, sandTirePressure);
            inputService.UnsubscribeButtonPressed(CriticTirePressurePressed, criticTirePressure);
        }
        /// <summary>
        /// Handlers are named after the component methods they call; the event data is ignored.
        /// </summary>
        private void SetEnableSystem(InputEventData inputEventData)
        {
            component.SetEnableSystem(inputService.GetButton(inflationOn));
        }

        private void RoadTirePressurePressed(InputEventData inputEventData)
        {
            // The last preset pressed is the one in effect; the emulator receives only the type,
            // not a pressure value.
            component.SetInput(TirePressureEmulatorComponent.TirePressureType.Road);
        }

        private void TrailTirePressurePressed(InputEventData inputEventData)
        {
            component.SetInput(TirePressureEmulatorComponent.TirePressureType.Trail);
        }

        private void SandTirePressurePressed(InputEventData inputEventData)
        {
            component.SetInput(TirePressureEmulatorComponent.TirePressureType.Sand);
        }

        private void CriticTirePressurePressed(InputEventData inputEventData)
        {
            component.SetInput(TirePressureEmulatorComponent.TirePressureType.Critic);
        }


        /// <summary>
        /// Load and stand-by are separate flags here, and nothing in this class stops both from
        /// being on at the same time.
        /// </summary>
        private void SetInflationLoad(InputEventData inputEventData)
        {
            component.SetInflationLoad(inputService.GetButton(inflationLoad));
        }

        private void SetInflationStandBy(InputEventData inputEventData)
        {
            component.SetInflationStandBy(inputService.GetButton(inflationStandBy));
        }
    }
}
