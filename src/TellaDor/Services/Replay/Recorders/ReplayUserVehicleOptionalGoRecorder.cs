namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the user vehicle's optional parts shown or hidden; no component of the tree lists a vehicle's optional game objects, so it finds nothing to record.
    /// </summary>
    public class ReplayUserVehicleOptionalGoRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_OPTIONAL_GO_RECORDER;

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
