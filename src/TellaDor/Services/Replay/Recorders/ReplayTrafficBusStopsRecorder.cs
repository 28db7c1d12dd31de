namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the traffic's bus stops; the traffic of the tree has no bus stops, so it finds nothing to record.
    /// </summary>
    public class ReplayTrafficBusStopsRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.TRAFFIC_BUS_STOP_RECORDER;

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
