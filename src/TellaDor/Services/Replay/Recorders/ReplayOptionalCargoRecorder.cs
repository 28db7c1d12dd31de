namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a vehicle's optional cargo shown or hidden; no component of the tree marks an optional cargo, so it finds nothing to record.
    /// </summary>
    public class ReplayOptionalCargoRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.OPTIONAL_CARGO;
    }
}
