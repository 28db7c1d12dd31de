/*
 * Maps four buttons onto the vehicle's driving aids: Init finds the IAids interior component,
 * registers one handler per button for both press and release, and asks the vehicle service to
 * call OverrideWithFirstInput once the vehicle is ready. Each handler ignores its event data and
 * re-reads the held state of its button, so the aid mirrors the button on either edge. ABS, ESP
 * and ASR are set on while their button is up, and the differential lock is on while its button is
 * held. Dispose removes the button handlers again.
 */
using System;
using TellaDor.Services;
using Rewired;
using Zenject;
using VehiclePhysics;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class AidsInput : BaseInputModule
    {
        /// <summary>
        /// Rewired action ids chosen in the inspector; the numbers here are only defaults.
        /// </summary>
        [ActionIdProperty(typeof(RewiredActions))]
        public int abs = 64;
        [ActionIdProperty(typeof(RewiredActions))]
        public int differentialLock = 67;
        [ActionIdProperty(typeof(RewiredActions))]
        public int esp = 66;
        [ActionIdProperty(typeof(RewiredActions))]
        public int asr = 65;

        /// <summary>
        /// When set, the held state of the buttons at vehicle ready is pushed straight to the aids,
        /// so the starting state matches the controls before any press or release event arrives.
        /// </summary>
        public bool overrideWithFirstInput = true;

        private IAids aids;

        /// <summary>
        /// Filled by Zenject, so injection must have happened before Init subscribes to it.
        /// </summary>
        [Inject]
        private IVehicleService vehicleService;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);

            aids = v.GetInteriorComponent<IAids>();
            
            inputService.SubscribeButtonPressed(AbsPressed, abs);
            inputService.SubscribeButtonReleased(AbsPressed, abs);
            inputService.SubscribeButtonPressed(DifferentialLockPressed, differentialLock);
            inputService.SubscribeButtonReleased(DifferentialLockPressed, differentialLock);
            inputService.SubscribeButtonPressed(EspPressed, esp);
            inputService.SubscribeButtonReleased(EspPressed, esp);
            inputService.SubscribeButtonPressed(AsrPressed, asr);
            inputService.SubscribeButtonReleased(AsrPressed, asr);
            vehicleService.SubscribeVehicleReady(OverrideWithFirstInput);            
        }

        private void OverrideWithFirstInput()
        {
            if(CheckIfOverrideWithFirstInput())
            {
                aids.SetAbsActive(!inputService.GetButton(abs));
                aids.SetAsrActive(!inputService.GetButton(asr));
                aids.SetDifferentialLockActive(inputService.GetButton(differentialLock));
            }
        }

        private bool CheckIfOverrideWithFirstInput()
        {
            return overrideWithFirstInput;
        }

        void AbsPressed(InputEventData inputEventData)
        {
            aids.SetAbsInput(!inputService.GetButton(abs));
        }

        void DifferentialLockPressed(InputEventData inputEventData)
        {
            aids.SetDifferentialLockActive(inputService.GetButton(differentialLock));            
        }

        void EspPressed(InputEventData inputEventData)
        {
            aids.SetEspActive(!inputService.GetButton(esp));
        }

        void AsrPressed(InputEventData inputEventData)
        {
            aids.SetAsrActive(!inputService.GetButton(asr));
        }

        public override void Dispose()
        {
            // A null inputService means Init never stored one, so no handlers were added and there
            // is nothing to remove.
            if (inputService == null) return;
            inputService.UnsubscribeButtonPressed(AbsPressed, abs);
            inputService.UnsubscribeButtonReleased(AbsPressed, abs);
            inputService.UnsubscribeButtonPressed(DifferentialLockPressed, differentialLock);
            inputService.UnsubscribeButtonReleased(DifferentialLockPressed, differentialLock);
            inputService.UnsubscribeButtonPressed(EspPressed, esp);
            inputService.UnsubscribeButtonReleased(EspPressed, esp);
            inputService.UnsubscribeButtonPressed(AsrPressed, asr);
            inputService.UnsubscribeButtonReleased(AsrPressed, asr);
        }
    }
}
