/*
 * Copies the clutch axis to the clutch component each frame, unscaled, once the module is ready.
 */
using System;
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class ClutchComponentInput : VehicleComponentInput<IClutch>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int ClutchAxis = 27;
        
        public override void Update()
        {
            if (!isReady) return;
            
            var normalizedClutch = inputService.GetAxis(ClutchAxis);
            component.NormalizedClutch = normalizedClutch;
        }
    }
}
