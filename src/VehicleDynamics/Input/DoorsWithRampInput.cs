/*
 * Extends the door input so that in WithMainDoor mode the secondary-door button also drives a
 * ramp. AllDoorsAreSecondaries mode still runs the base logic, without the ramp.
 */
using System;

using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DoorsWithRampInput : DoorsInput
    {
        private IRampControl ramp;

        /// <summary>
        /// Separate from the base class's private tracker, which only the AllDoorsAreSecondaries
        /// path uses.
        /// </summary>
        private SignalTime buttonTimeHandler;
        private const float LONG_PRESSED_TIME = 2;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            ramp = v.GetInteriorComponent<IRampControl>();

            buttonTimeHandler = new SignalTime(LONG_PRESSED_TIME);
        }

        protected override void WithMainDoor()
        {
            HandleMainDoor();
            HandleSecondaryDoorWithRamp();
        }

        void HandleMainDoor()
        {
            if (inputService.GetButtonDown(openMainDoor))
            {
                doors.ToogleMainDoor();
            }
        }

        void HandleSecondaryDoorWithRamp()
        {
            buttonTimeHandler.SetSignalTime(inputService.GetButtonTimePressed(openOthersDoors));

            // With the doors open, a short press retracts the ramp before closing them, and a long
            // hold extends the ramp. With them closed, a button release toggles them, and a long
            // hold toggles them and extends the ramp.
            if (doors.IsSecondaryDoorsOpen())
            {
                if (buttonTimeHandler.IsShortTimePulse)
                {
                    ramp.Retract();
                    doors.ToogleSecondaryDoors();
                }
                if (buttonTimeHandler.IsLongTime)
                {
                    ramp.Extend();
                }
            }
            else if (!doors.IsSecondaryDoorsOpen())
            {
                if (inputService.GetButtonUp(openOthersDoors))
                {
                    doors.ToogleSecondaryDoors();
                }
                if (buttonTimeHandler.IsLongTime)
                {
                    doors.ToogleSecondaryDoors();
                    ramp.Extend();
                }
            }

        }
    }
}
