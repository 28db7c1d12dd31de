namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a trailer's dollies; the tree has no dolly, so it finds nothing to record.
    /// </summary>
    public class ReplayDolliesRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.DOLLIES_RECORDER;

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
