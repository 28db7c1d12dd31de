/*
 * Drives the clutch inversely from the dead-man axis once ready: an axis of 0 gives clutch 1, and
 * a fully pressed 1 gives 0.
 */
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    public class FLClutchInput : VehicleComponentInput<IClutch>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int DeadManInput = 450;

        public override void Update()
        {
            if (!isReady) return;

            component.NormalizedClutch = 1f - inputService.GetAxis(DeadManInput);
        }
    }
}
