/*
 * Input module that turns two key buttons into an ignition state and blocks ignition while the
 * belt button is not held. Each physics step, both results are pushed to the interior controllers
 * that Init looked up.
 */
using System;

using UnityEngine.Assertions;

using Zenject;

using Assert = UnityEngine.Assertions.Assert;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BeltBlocksIgnitionInput : BaseInputModule
    {
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int key1Button = 30;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int key2Button = 31;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int belt = 32;

        protected IIgnitionController ignitionController;
        protected IIgnitionControllerWithBlocker ignitionControllerWithBlocker;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            ignitionController = v.GetInteriorComponent<IIgnitionController>();
            ignitionControllerWithBlocker = v.GetInteriorComponent<IIgnitionControllerWithBlocker>();
        }

        public override void FixedUpdate()
        {
            // Blocked is true whenever the belt button is not held, and it is recomputed every
            // FixedUpdate.
            ignitionControllerWithBlocker.SetBlocked(this, !inputService.GetButton(belt));
            IgnitionState state = GetKeyStatus();
            ignitionController.SetKeyStatus(state);
        }

        /// <summary>
        /// key1 gates everything. key2 alone gives Off, key1 alone gives Drive, and key1 plus key2
        /// gives Ignite.
        /// </summary>
        protected IgnitionState GetKeyStatus()
        {
            bool key1 = inputService.GetButton(key1Button);
            bool key2 = inputService.GetButton(key2Button);

            if (!key1)
                return IgnitionState.Off;

            if (!key2)
                return IgnitionState.Drive;

            return IgnitionState.Ignite;
        }
    }
}
