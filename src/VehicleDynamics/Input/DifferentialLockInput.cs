/*
 * Maps three buttons to the front, rear and longitudinal locks of the vehicle's IDifferentialLock
 * component. A press event switches a lock on and a release event switches it off, so each lock
 * stays active only while its button is held.
 */
using TellaDor.Services;

using UnityEngine;

namespace VehicleDynamics.Input
{
    public class DifferentialLockInput : VehicleComponentInput<IDifferentialLock>
    {
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int FrontDiffLock = 486;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int RearDiffLock = 488;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int LongDiffLock = 487;


        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            // Press and release events only report changes. The current button states are copied
            // here once so that buttons already held at init are covered; base.Init has already
            // fetched component and subscribed.
            component.SetFronLockActive(inputService.GetButton(FrontDiffLock));
            component.SetRearLockActive(inputService.GetButton(RearDiffLock));
            component.SetLongLockActive(inputService.GetButton(LongDiffLock));
        }

        /// <summary>
        /// Each handler is registered for both press and release on its action id. The same pairs
        /// must be removed in UnsubscribeToInputEvents, which the base Dispose calls.
        /// </summary>
        protected override void SubscribeToInputEvents()
        {
            inputService.SubscribeButtonPressed(LongPressed, LongDiffLock);
            inputService.SubscribeButtonPressed(FrontPressed, FrontDiffLock);
            inputService.SubscribeButtonPressed(RearPressed, RearDiffLock);

            inputService.SubscribeButtonReleased(LongReleased, LongDiffLock);
            inputService.SubscribeButtonReleased(FrontReleased, FrontDiffLock);
            inputService.SubscribeButtonReleased(RearReleased, RearDiffLock);
        }

        protected override void UnsubscribeToInputEvents()
        {
            inputService.UnsubscribeButtonPressed(LongPressed, LongDiffLock);
            inputService.UnsubscribeButtonPressed(FrontPressed, FrontDiffLock);
            inputService.UnsubscribeButtonPressed(RearPressed, RearDiffLock);

            inputService.UnsubscribeButtonReleased(LongReleased, LongDiffLock);
            inputService.UnsubscribeButtonReleased(FrontReleased, FrontDiffLock);
            inputService.UnsubscribeButtonReleased(RearReleased, RearDiffLock);
        }

        /// <summary>
        /// Handlers ignore the event data; only the action they are bound to matters.
        /// </summary>
        void LongPressed(InputEventData inputEventData)
        {
            component.SetLongLockActive(true);
        }

        void FrontPressed(InputEventData inputEventData)
        {
            component.SetFronLockActive(true);
        }

        void RearPressed(InputEventData inputEventData)
        {
            component.SetRearLockActive(true);
        }

        void LongReleased(InputEventData inputEventData)
        {
            component.SetLongLockActive(false);
        }

        void FrontReleased(InputEventData inputEventData)
        {
            component.SetFronLockActive(false);
        }

        void RearReleased(InputEventData inputEventData)
        {
            component.SetRearLockActive(false);
        }
    }
}
