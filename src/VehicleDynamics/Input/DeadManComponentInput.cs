/*
 * Each frame once ready, sets the dead-man component's IsDead flag to whether the pedal button is
 * held.
 */
using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    public class DeadManComponentInput : VehicleComponentInput<IDeadMan>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int DeadManPedalInputAction = 450;
        
        public override void Update()
        {
            if (!isReady) return;

            component.IsDead = inputService.GetButton(DeadManPedalInputAction);
        }
    }
}
