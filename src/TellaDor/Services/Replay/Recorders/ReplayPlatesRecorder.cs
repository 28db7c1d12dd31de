namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a vehicle's number plate; no component of the tree holds a number plate, so it finds nothing to record.
    /// </summary>
    public class ReplayPlatesRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.PLATES_RECORDER;
    }
}
