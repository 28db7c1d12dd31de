/*
 * Sends the dump axis to the dumper component each frame and, when a gearbox is present, manages
 * direction changes out of neutral at low speed. A forward or reverse press in neutral first locks
 * the gearbox in N. On later frames it keeps writing a brake value to input id 2 in the vehicle
 * data channel until the held direction matches the gearbox mode or neutral is pressed.
 */
using System;
using Rewired;
using TellaDor.Services;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class DumperInput : VehicleComponentInput<IDumper>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int dumpId = 254;

        [ActionIdProperty(typeof(RewiredActions))]
        public int ReverseId = 56;

        [ActionIdProperty(typeof(RewiredActions))]
        public int NeutralId = 57;

        [ActionIdProperty(typeof(RewiredActions))]
        public int ForwardId = 62;

        [ActionIdProperty(typeof(RewiredActions))]
        public int brakeId = 0;

        private IGearbox _gearbox;
        /// <summary>
        /// True from locking the gearbox in neutral until the change completes; while it is set and
        /// the speed is low, the brake is written every frame.
        /// </summary>
        private bool isChangingAutomaticMode;
        private VehicleBase vehicleBase;

        public void SetBrakeToMaximun()
        {
            SetValue(2, Utils.Float2ODBII(1f, 10000f));
        }

        public override void Init(IVehicle v, IInputService inputService)
        {
            _gearbox = v.GetInteriorComponent<IGearbox>();
            vehicleBase = ((Vehicle)v).VehicleBase;
            base.Init(v, inputService);
        }

        private void SetBrakeOnAutomaticGearMode()
        {
            bool reversePressed = IsButton(ReverseId);
            bool neutralPressed = IsButton(NeutralId);
            bool forwardPressed = IsButton(ForwardId);

            GearboxAutomaticGear mode = _gearbox.GetAutomaticMode();
            // && binds tighter than ||, so this reads as (a direction held while in N) or (a
            // change already in progress).
            if ((reversePressed || forwardPressed) && mode == GearboxAutomaticGear.N || isChangingAutomaticMode)
            {
                // Nothing happens above 4.16 m/s in either direction, so a change started earlier
                // pauses until the vehicle slows down.
                if (Mathf.Abs(vehicle.VehicleRigidbody.SpeedInMeterPerSecond()) <= 4.16f)
                {
                    if (!isChangingAutomaticMode)
                    {
                        SetAutomaticMode((int)GearboxAutomaticGear.N);
                        isChangingAutomaticMode = true;
                    }
                    else
                    {
                        _gearbox.SetBlocked(false);
                        SetValue(2, BrakeValueWithAdditionalTorque());
                        bool directionMatchesMode = (forwardPressed && mode == GearboxAutomaticGear.D) ||
                                                (reversePressed && mode == GearboxAutomaticGear.R);
                        if (directionMatchesMode || neutralPressed)
                            isChangingAutomaticMode = false;
                    }
                }
            }
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }

        private void SetAutomaticMode(int mode)
        {
            // The gearbox is unblocked only for the mode change and is blocked again right after
            // it.
            _gearbox.SetBlocked(false);
            _gearbox.SetAutomaticMode(mode);
            _gearbox.SetBlocked(true);
        }

        private int BrakeValueWithAdditionalTorque()
        {
            // The brake axis plus one is clamped to [0,1]: an axis of -1 gives 0, -0.5 gives 0.5,
            // and 0 or above gives 1. This ratio scales the factor passed to Utils.Float2ODBII.
            var ratio = Mathf.Clamp(inputService.GetAxis(brakeId) + 1f, 0f, 1f);
            return Utils.Float2ODBII(1f, ratio * 10000f);
        }

        public override void Update()
        {
            var dumpInput = inputService.GetAxis(dumpId);
            component.SetDumpInput(dumpInput);

            if (_gearbox != null)
                SetBrakeOnAutomaticGearMode();
        }
    }
}
