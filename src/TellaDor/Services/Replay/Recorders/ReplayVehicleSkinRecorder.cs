namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would record the skin a vehicle wears; VehicleMeshDescriptor.Skin names the skins, but nothing holds the one a vehicle wears, so it finds nothing to record.
    /// </summary>
    public class ReplayVehicleSkinRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.VEHICLE_SKIN_RECORDER;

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
