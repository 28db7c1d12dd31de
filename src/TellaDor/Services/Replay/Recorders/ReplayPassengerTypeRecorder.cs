namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record a passenger's type (common or handicapped); no component keeps a passenger's type once the passenger factory has made it, so it finds nothing to record.
    /// </summary>
    public class ReplayPassengerTypeRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.PASSENGER_TYPE;
    }
}
