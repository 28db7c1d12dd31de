namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a vehicle's optional cargo shown or hidden; no component of the tree marks an optional cargo, so it finds nothing to record.
    /// </summary>
    public class ReplayOptionalCargoRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.OPTIONAL_CARGO;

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
