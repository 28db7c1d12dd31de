namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a trailer's dollies; the tree has no dolly, so it finds nothing to record.
    /// </summary>
    public class ReplayDolliesRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.DOLLIES_RECORDER;
    }
}
