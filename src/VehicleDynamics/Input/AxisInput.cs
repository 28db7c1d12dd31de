/*
 * Each FixedUpdate reads one Rewired axis, turns it into an integer through Utils.Float2ODBII with
 * a factor of 10000, and writes it to the vehicle data Input channel at axisId.
 */
using System;
using Rewired;
using UnityEngine.Serialization;
using VehiclePhysics;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class AxisInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int inputActionId;

        [ConstPopup(typeof(InputData))]
        public int axisId;

        protected VehicleBase vehicleBase;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            // The IVehicle must be a Vehicle, since VehicleBase is reached through that type.
            vehicleBase = (v as Vehicle).VehicleBase;
        }

        public override void FixedUpdate()
        {
            SetAxisValue(inputActionId, axisId);
        }

        /// <summary>
        /// The first parameter receives the Rewired action id and the second the data slot.
        /// </summary>
        void SetAxisValue(int axisId, int idValue)
        {
            float newValue = inputService.GetAxis(axisId);

            int value = Utils.Float2ODBII(newValue, 10000.0f);
            SetValue(idValue, value);
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }
    }
}
