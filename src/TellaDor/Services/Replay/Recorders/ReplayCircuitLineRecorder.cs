namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the training manager's circuit lines; CircuitLineController is an empty class in the tree (the route creator is not), so it finds nothing to record.
    /// </summary>
    public class ReplayCircuitLineRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.CIRCUIT_LINE_RECORDER;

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
