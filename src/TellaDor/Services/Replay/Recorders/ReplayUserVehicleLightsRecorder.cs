using System;
using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the user vehicle's lights, as its data bus gives them, on the vehicle whose lights
    /// are replicated (VehicleLightsSync), whenever one of them changes.
    /// </summary>
    public class ReplayUserVehicleLightsRecorder : ReplayBaseRecorder
    {
        /// <summary>
        /// The lights, in the order they are recorded.
        /// </summary>
        public static readonly DataBusKey[] Lights =
        {
            DataBusKey.PositionLights, DataBusKey.BeamLights, DataBusKey.FullBeamLights, DataBusKey.FrontFogLights,
            DataBusKey.RearFogLights, DataBusKey.LeftBlinkerLights, DataBusKey.RightBlinkerLights, DataBusKey.WarningLights
        };

        [Inject] private IDataBusService dataBus;

        public override RecorderID ID => RecorderID.USER_VEHICLE_LIGHTS_RECORDER;

        private ReplayMultipleBoolData data;

        public override bool ShouldAddRecorder()
        {
            return GetComponentInChildren<VehicleLightsSync>(true) != null;
        }

        protected override void Init()
        {
            data = Current();
        }

        private ReplayMultipleBoolData Current()
        {
            return new ReplayMultipleBoolData(Lights.Select(IsOn).ToList());
        }

        private bool IsOn(DataBusKey key)
        {
            return dataBus.TryRead(key, out DataBusObject value) && value.Value != null && Convert.ToSingle(value.Value) != 0f;
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)Lights.Length);
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || !data.Equals(Current());
        }

        protected override void DoRecord()
        {
            data = Current();
            data.Write(Writer);
        }
    }
}
