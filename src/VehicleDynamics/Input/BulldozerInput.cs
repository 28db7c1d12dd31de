/*
 * Turns bulldozer controls into gearbox calls, component inputs and values in the vehicle's input
 * data channel. Init caches the bulldozer, gearbox and vehicle-input components, starts the
 * gearbox in neutral and subscribes four gear buttons, which Dispose unsubscribes. Gear and mode
 * changes arrive as press events, while throttle, steering and brakes are polled on the physics
 * step. Steering and brakes share the isContraRotating flag: steering from neutral switches to
 * counter-rotation, and neutral without it holds the machine with full brakes.
 */
using System;
using Rewired;
using TellaDor.Services;
using UnityEngine;
using VehiclePhysics;
using static VehiclePhysics.Gearbox;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BulldozerInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int steeringInputId = 291;

        [ActionIdProperty(typeof(RewiredActions))]
        public int serviceBrakeInputId = 0;
        [ActionIdProperty(typeof(RewiredActions))]
        public int parkingBrakeInputId = 29;

        [ActionIdProperty(typeof(RewiredActions))]
        public int idleInputId = 278;
        [ActionIdProperty(typeof(RewiredActions))]
        public int deceleratorInputId = 296;

        [ActionIdProperty(typeof(RewiredActions))]
        public int gearUpId = 222;
        [ActionIdProperty(typeof(RewiredActions))]
        public int gearDownId = 223;

        [ActionIdProperty(typeof(RewiredActions))]
        public int gearModeUpId = 94;
        [ActionIdProperty(typeof(RewiredActions))]
        public int gearModeDownId = 95;

        [ActionIdProperty(typeof(RewiredActions))]
        public int modeOrGearShiftModifierId = 329;

        private IBulldozer bulldozer;
        private IGearbox gearbox;
        private IVehicleInput vehicleInput;
        private VehicleBase vehicleBase;
        /// <summary>
        /// True while steering that started from neutral keeps the gearbox in N_ mode; SetBrakes
        /// reads it to release the neutral hold.
        /// </summary>
        private bool isContraRotating = false;

        /// <summary>
        /// Re-read from the gearbox on every access, so it reflects mode changes made earlier in
        /// the same call.
        /// </summary>
        private AutomaticGear CurrentMode => gearbox.GetAutomaticMode().ToVPAutomaticGear();

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);

            bulldozer = v.GetInteriorComponent<IBulldozer>();
            gearbox = v.GetInteriorComponent<IGearbox>();
            vehicleInput = v.GetInteriorComponent<IVehicleInput>();
            vehicleBase = ((Vehicle)v).VehicleBase;

            gearbox.SetAutomaticMode((int)GearboxAutomaticGear.N);
            inputService.SubscribeButtonPressed(OnGearUpPressed, gearUpId);
            inputService.SubscribeButtonPressed(OnGearDownPressed, gearDownId);
            inputService.SubscribeButtonPressed(OnGearModeUpPressed, gearModeUpId);
            inputService.SubscribeButtonPressed(OnGearModeDownPressed, gearModeDownId);
        }

        private void OnGearUpPressed(InputEventData inputEventData)
        {
            ShiftGear(1);
        }

        private void OnGearDownPressed(InputEventData inputEventData)
        {
            ShiftGear(-1);
        }

        private void OnGearModeUpPressed(InputEventData inputEventData)
        {
            ShiftMode(1);
        }

        private void OnGearModeDownPressed(InputEventData inputEventData)
        {
            ShiftMode(-1);
        }

        private void ShiftMode(int shift)
        {
            gearbox.ShiftAutomaticMode(shift);
        }

        private void ShiftGear(int shift)
        {
            // Manual gear shifts are ignored in neutral.
            if (CurrentMode == AutomaticGear.N)
                return;

            gearbox.ShiftManualGear(shift);
        }

        public override void FixedUpdate()
        {
            SetThrottle();
            // Steering runs before brakes, so SetBrakes sees the contra-rotation state set in this
            // same step.
            SetSteering();
            SetBrakes();
        }

        private void SetThrottle()
        {
            var idleValue = inputService.GetAxis(idleInputId);
            var deceleratorValue = inputService.GetAxis(deceleratorInputId);
            
            bulldozer.SetIdleControlInput(idleValue);
            bulldozer.SetDeceleratorInput(deceleratorValue);
        }

        private void SetSteering()
        {
            var value = inputService.GetAxis(steeringInputId);
            // Contra-rotation ends only when the stick returns to about zero, which puts the
            // gearbox back in N.
            if (isContraRotating && Mathf.Approximately(value, 0f))
            {
                isContraRotating = false;
                gearbox.SetAutomaticMode((int)GearboxAutomaticGear.N);
            }
            else if (CurrentMode == AutomaticGear.N && Mathf.Abs(value) >= 0.01f)
            {
                // Reached from neutral with a deflection of at least 0.01 in either direction, for
                // example -0.3. Small values that are neither approximately zero nor 0.01 leave
                // the state unchanged.
                isContraRotating = true;
                gearbox.SetAutomaticMode((int)GearboxAutomaticGear.N_);
            }
            bulldozer.IsContraRotating = isContraRotating;
            // Steering goes to the input channel, converted with Utils.Float2ODBII at a factor of
            // 10000, and not to the bulldozer component.
            SetValue(InputData.Steer, Utils.Float2ODBII(value, 10000f));
        }

        private void SetBrakes()
        {
            var value = inputService.GetAxis(serviceBrakeInputId);
            
            float hiddenBrakeValue = 0;
            // In neutral without contra-rotation, the service brake is forced to full and the
            // hidden brake is set to 1; otherwise the hidden brake is reset to 0 every step.
            if (CurrentMode == AutomaticGear.N && !isContraRotating)
            {
                value = 1;
                hiddenBrakeValue = 1;
            }
            
            vehicleInput.SetHiddenBrake(hiddenBrakeValue);
            
            var serviceBrake = Utils.Float2ODBII(value, 10000f);
            SetValue(InputData.Brake, serviceBrake);

            // The neutral hold does not change the parking brake axis, which is written as read.
            SetAxisValue(parkingBrakeInputId, InputData.Handbrake);
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }

        private void SetAxisValue(int axisId, int idValue)
        {
            var axisValue = inputService.GetAxis(axisId);
            var value = Utils.Float2ODBII(axisValue, 10000f);
            SetValue(idValue, value);
        }


        public override void Dispose()
        {
            inputService.UnsubscribeButtonPressed(OnGearUpPressed, gearUpId);
            inputService.UnsubscribeButtonPressed(OnGearDownPressed, gearDownId);
            inputService.UnsubscribeButtonPressed(OnGearModeUpPressed, gearModeUpId);
            inputService.UnsubscribeButtonPressed(OnGearModeDownPressed, gearModeDownId);
        }
    }
}
