/*
 * Each frame, selects a priority mode from the held buttons and passes it to the priority-modes
 * component together with the current swing, boom and arm axes.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ExcavatorPriorityModesInput : VehicleComponentInput<IExcavatorPriorityModes>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int SwingPriorityInputID = 514;

        [ActionIdProperty(typeof(RewiredActions))]
        public int EqualPriorityInputID = 515;

        [ActionIdProperty(typeof(RewiredActions))]
        public int BoomPriorityInputID = 516;

        [ActionIdProperty(typeof(RewiredActions))]
        public int SwingInputID = 258;
        [ActionIdProperty(typeof(RewiredActions))]
        public int BoomInputID = 252;
        [ActionIdProperty(typeof(RewiredActions))]
        public int ArmInputID = 257;

        public override void Update()
        {
            component.SetPriorityMode(ChangePosition(), inputService.GetAxis(SwingInputID),
                inputService.GetAxis(BoomInputID), inputService.GetAxis(ArmInputID));
        }

        private ExcavatorPriorityModes.Mode ChangePosition()
        {
            // Boom priority wins over equal priority when both are held. With neither held the
            // mode falls back to N3, so N3 applies whenever no priority button is pressed.
            if (inputService.GetButton(BoomPriorityInputID))
                return ExcavatorPriorityModes.Mode.N1;
            if (inputService.GetButton(EqualPriorityInputID))
                return ExcavatorPriorityModes.Mode.N2;
            return ExcavatorPriorityModes.Mode.N3;
        }
    }
}
