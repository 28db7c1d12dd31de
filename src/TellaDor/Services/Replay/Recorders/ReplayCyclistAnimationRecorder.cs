namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a traffic cyclist's animation; the traffic of the tree has no cyclist, so it finds nothing to record.
    /// </summary>
    public class ReplayCyclistAnimationRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.CYCLIST_ANIMATION_RECORDER;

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
