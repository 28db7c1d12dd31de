namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a vehicle's number plate; no component of the tree holds a number plate, so it finds nothing to record.
    /// </summary>
    public class ReplayPlatesRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.PLATES_RECORDER;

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
