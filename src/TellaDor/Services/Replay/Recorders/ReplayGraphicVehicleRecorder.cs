using TellaDor.Services.Replay.DataTypes;
using TellaDor.Vehicles;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Marks the object as a vehicle's graphic vehicle (its model, as other stations see it):
    /// one empty record on the first frame.
    /// </summary>
    public class ReplayGraphicVehicleRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.GRAPHIC_VEHICLE_RECORDER;

        public override bool ShouldAddRecorder()
        {
            var vehicle = GetComponentInParent<BaseUserVehicle>();
            return vehicle != null && vehicle.GraphicVehicle == gameObject;
        }

        protected override void Init()
        {
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return FirstFrame;
        }

        protected override void DoRecord()
        {
            new ReplayEmptyData().Write(Writer);
        }
    }
}
