/*
 * Maps a held button to the seat position each frame: Up while it is held, Down otherwise.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BackhoeLoaderInput : VehicleComponentInput<IBackhoeLoader>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int changeSeatPosID = 273;

        public override void Update()
        {
            var newPosition = CheckPosition();
            // SetSeatPosition is called only when the position changes, so a held button does not
            // trigger it again every frame.
            if (component.SeatPosition != newPosition)
            {
                component.SetSeatPosition(newPosition);
            }
        }

        private BackhoeLoader.SeatPositionType CheckPosition()
        {
            return inputService.GetButton(changeSeatPosID) ? BackhoeLoader.SeatPositionType.Up : BackhoeLoader.SeatPositionType.Down;
        }
    }
}
