namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the user vehicle's optional parts shown or hidden; no component of the tree lists a vehicle's optional game objects, so it finds nothing to record.
    /// </summary>
    public class ReplayUserVehicleOptionalGoRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_OPTIONAL_GO_RECORDER;
    }
}
