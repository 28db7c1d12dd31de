namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the pieces a passenger is made of; PassengerDescriptor is empty: no component lists a passenger's pieces, so it finds nothing to record.
    /// </summary>
    public class ReplayPassengerPiecesRecorder : ReplayNoComponentRecorder
    {
        public override RecorderID ID => RecorderID.PASSENGER_PIECES_RECORDER;
    }
}
