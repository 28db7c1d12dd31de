/*
 * Drives the clutch inversely from the inching pedal once ready: a pedal of 0 gives clutch 1, and
 * a pedal of 0.3 gives 0.7.
 */
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    public class FFClutchInput : VehicleComponentInput<IClutch>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int InchingPedalInput = 439;

        public override void Update()
        {
            if (!isReady) return;

            component.NormalizedClutch = 1f - inputService.GetAxis(InchingPedalInput);
        }
    }
}
