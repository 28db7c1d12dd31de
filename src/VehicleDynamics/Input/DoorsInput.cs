/*
 * Door input module with two modes. WithMainDoor toggles the main door and the secondary doors on
 * their own button presses. AllDoorsAreSecondaries uses one button and a press-duration tracker to
 * toggle all doors together.
 */
using System;

using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DoorsInput : BaseInputModule
    {
        protected IDoorCollection doors;
        public enum Mode { WithMainDoor, AllDoorsAreSecondaries }
        public Mode mode = Mode.WithMainDoor;

        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int openMainDoor = 122;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int openOthersDoors = 123;

        /// <summary>
        /// Fed each frame with the press time of openOthersDoors; LONG_PRESSED_TIME is passed to it
        /// as its long-press threshold.
        /// </summary>
        private SignalTime buttonTimeHandler;
        private const float LONG_PRESSED_TIME = 2;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            doors = v.GetInteriorComponent<IDoorCollection>();
            base.Init(v, inputService);

            buttonTimeHandler = new SignalTime(LONG_PRESSED_TIME);
        }

        public override void Update()
        {
            if (!enabled)
                return;

            if (mode == Mode.WithMainDoor)
                WithMainDoor();
            else
                AllSecondaries();
        }

        protected virtual void WithMainDoor()
        {
            if (inputService.GetButtonDown(openMainDoor))
            {
                doors.ToogleMainDoor();
            }

            if (inputService.GetButtonDown(openOthersDoors))
            {
                doors.ToogleSecondaryDoors();
            }
        }

        void AllSecondaries()
        {
            buttonTimeHandler.SetSignalTime(inputService.GetButtonTimePressed(openOthersDoors));

            // When any door is open, only a short pulse toggles all doors. When all are closed,
            // either a short pulse or a long hold does, so a long hold can open the doors but not
            // close them.
            if (doors.IsAnyOpen())
            {
                if (buttonTimeHandler.IsShortTimePulse)
                {
                    doors.ToogleAll();
                }
            }
            else if (!doors.IsAnyOpen())
            {
                if (buttonTimeHandler.IsShortTimePulse || buttonTimeHandler.IsLongTime)
                {
                    doors.ToogleAll();
                }
            }
        }
    }
}
