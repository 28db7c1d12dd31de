/*
 * Input module that uses one button to toggle the vehicle's IFallOff component between falling off
 * and getting up.
 */
using System;

using UnityEngine;

using VehicleDynamics.MotorBike;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class FallOffInput : BaseInputModule
    {
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int fallOffId = 242;

        private IFallOff fallOffController;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            fallOffController = v.GetInteriorComponent<IFallOff>();
        }

        public override void Update()
        {
            if (inputService.GetButtonDown(fallOffId))
            {
                // Each button-down reads IsFallOff: it calls FallOff when not fallen off, and
                // GetUp otherwise.
                if (!fallOffController.IsFallOff)
                    fallOffController.FallOff();
                else
                    fallOffController.GetUp();
            }
        }
    }
}
