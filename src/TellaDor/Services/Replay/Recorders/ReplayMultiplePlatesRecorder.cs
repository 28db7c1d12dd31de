namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the number plates of a vehicle and its trailers; no component of the tree holds a number plate, so it finds nothing to record.
    /// </summary>
    public class ReplayMultiplePlatesRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.MULTIPLE_PLATES_RECORDER;
    }
}
