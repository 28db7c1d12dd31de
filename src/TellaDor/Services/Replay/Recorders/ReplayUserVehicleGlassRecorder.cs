namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the user vehicle's windshield glass (broken, mud, rain, wiper traces); VehicleGlassSync, which would hold the windshield component's state, holds only its network struct, so it finds nothing to record.
    /// </summary>
    public class ReplayUserVehicleGlassRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_GLASS_RECORDER;
    }
}
