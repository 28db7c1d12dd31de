namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the animation of an excavator's tracks; the tracks' animation is not in the tree (Tracks keeps only the tracks' speeds), so it finds nothing to record.
    /// </summary>
    public class ReplayExcavatorTracksAnimationRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.EXCAVATOR_TRACKS_RECORDER;
    }
}
