/*
 * Passes the clutch pedal axis to the vehicle input component, but only for manual gearboxes; the
 * gearbox is looked up once in Init.
 */
using System;
using Rewired;
using TellaDor.Services;
using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ClutchInput : VehicleComponentInput<IVehicleInput>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int clutchId = 27;
        
        private IGearbox gearbox;
        
        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            gearbox = v.GetInteriorComponent<IGearbox>();
        }

        public override void Update()
        {
            // With an automatic gearbox the pedal is not read and nothing is sent this frame.
            if (gearbox.IsAutomatic()) return;

            var value = inputService.GetAxis(clutchId);
            component.SetClutchPedal(value);
        }
    }
}
