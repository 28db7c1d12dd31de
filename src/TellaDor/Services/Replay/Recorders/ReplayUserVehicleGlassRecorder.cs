namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the user vehicle's windshield glass (broken, mud, rain, wiper traces); the windshield component (WindshieldComponent) is not built: it needs the glass shader helpers; VehicleGlassSync holds only its network struct, so it finds nothing to record.
    /// </summary>
    public class ReplayUserVehicleGlassRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_GLASS_RECORDER;
    }
}
