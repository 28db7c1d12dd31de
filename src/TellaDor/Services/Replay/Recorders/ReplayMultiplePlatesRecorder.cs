namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the number plates of a vehicle and its trailers; no component of the tree holds a number plate, so it finds nothing to record.
    /// </summary>
    public class ReplayMultiplePlatesRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.MULTIPLE_PLATES_RECORDER;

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
