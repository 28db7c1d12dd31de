namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the animation of an excavator's tracks; the tracks' animation is not in the tree (Tracks keeps only the tracks' speeds), so it finds nothing to record.
    /// </summary>
    public class ReplayExcavatorTracksAnimationRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.EXCAVATOR_TRACKS_RECORDER;

        public override bool ShouldAddRecorder()
        {
            return false;
        }

        protected override void Init()
        {
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return false;
        }

        protected override void DoRecord()
        {
        }
    }
}
