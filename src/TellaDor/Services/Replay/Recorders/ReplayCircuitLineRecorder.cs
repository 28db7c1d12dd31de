namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the training manager's circuit lines; CircuitLineController is an empty class in the tree (the route creator is not), so it finds nothing to record.
    /// </summary>
    public class ReplayCircuitLineRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.CIRCUIT_LINE_RECORDER;
    }
}
