namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the pieces a passenger is made of; PassengerDescriptor is empty: no component lists a passenger's pieces, so it finds nothing to record.
    /// </summary>
    public class ReplayPassengerPiecesRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.PASSENGER_PIECES_RECORDER;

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
