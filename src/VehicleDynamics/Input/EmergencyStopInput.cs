using Rewired;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// Mirrors the emergency stop button as a held state.
    /// </summary>
    public class EmergencyStopInput : VehicleComponentInput<IEmergencyStop>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int EmergencyStopInputAction = 452;

        public override void Update()
        {
            // Input is ignored until the component is ready.
            if(!isReady) return;

            component.Stopped = inputService.GetButton(EmergencyStopInputAction);
        }
    }
}
