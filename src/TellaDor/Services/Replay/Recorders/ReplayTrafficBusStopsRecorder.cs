namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the traffic's bus stops; the traffic of the tree has no bus stops, so it finds nothing to record.
    /// </summary>
    public class ReplayTrafficBusStopsRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.TRAFFIC_BUS_STOP_RECORDER;
    }
}
