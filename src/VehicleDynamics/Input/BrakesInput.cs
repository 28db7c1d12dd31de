/*
 * Sends the brake and hand-brake axes to the brakes component on the physics step, and handles the
 * retarder level buttons on the frame update. Init caches the brakes component, the vehicle's
 * Retarder object and the VehicleBase whose input channel SetValue writes to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Services;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class BrakesInput : VehicleComponentInput<IVehicleBrakes>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int brakeAxis = 0;
        [ActionIdProperty(typeof(RewiredActions))]
        public int handBrakeAxis = 29;

        public List<InputToValue> retarderPositions;
        private VehicleBase vehicleBase;
        
        private IVehicleBrakes brakes;
        private Retarder retarder;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            brakes = component;
            retarder = vehicle.VehicleBase.GetInternalObject(typeof(Retarder)) as Retarder;
            vehicleBase = v.VehicleBase;
        }

        public override void FixedUpdate()
        {
            SetBrake();
            SetHandbrake();
        }

        public override void Update()
        {
            SetRetarder();
        }
        
        /// <summary>
        /// Writes full brake straight into the vehicle data input channel, converted with
        /// Utils.Float2ODBII at a factor of 10000, instead of going through the brakes component.
        /// </summary>
        public void SetBrakeToMaximun()
        {
            SetValue(InputData.Brake, Utils.Float2ODBII(1f, 10000f));
        }

        protected virtual void SetBrake()
        {
            brakes.SetBrakesInput(inputService.GetAxis(brakeAxis));
        }

        private void SetHandbrake()
        {
            brakes.SetHandbrakeInput(inputService.GetAxis(handBrakeAxis));
        }

        private void SetRetarder()
        {
            // A null or empty list skips the whole method, including the step-up and step-down
            // buttons below.
            if (retarderPositions == null || !retarderPositions.Any()) return;

            // Positions are checked in list order, and the first one pressed this frame sets the
            // level; later matches are ignored.
            foreach (var position in retarderPositions)
            {
                if (IsButtonDown(position.actionId))
                {
                    brakes.SetRetarderLevel(position.value);
                    break;
                }
            }

            // Stepping is bounded above by the retarder's configured level count and below by
            // zero, so repeated presses stop at either end.
            if (IsButtonDown(110) && brakes.RetarderLevel() < retarder.settings.levels)
                brakes.SetNextRetarderLevel();
            if (IsButtonDown(111) && brakes.RetarderLevel() > 0)
                brakes.SetPreviousRetarderLevel();
        }

        private void SetAxisValue(int axisId, int idValue)
        {
            var axisValue = inputService.GetAxis(axisId);
            var value = Utils.Float2ODBII(axisValue, 10000f);
            SetValue(idValue, value);
        }

        protected override void SetValue (int idValue, int value)
        {
            vehicleBase.data.Set (Channel.Input, idValue, value);
        }
        
        protected int GetData (int idValue)
        {
            return vehicleBase.data.Get(Channel.Input, idValue);
        }
                
    }
}
