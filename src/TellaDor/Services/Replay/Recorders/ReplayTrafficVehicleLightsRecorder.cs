using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using VehicleFactory;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records a traffic vehicle's lights (the light properties of its chassis renderer: beams, dips, brakes, blinkers, emergency) whenever one of them changes.
    /// </summary>
    public class ReplayTrafficVehicleLightsRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.TRAFFIC_LIGHTS_RECORDER;

        /// <summary>
        /// The light properties, in the order they are recorded.
        /// </summary>
        public static readonly string[] Lights =
        {
            TrafficVehicleInfo.BEAM_LIGHTS_PROPERTY_NAME, TrafficVehicleInfo.DIPS_LIGHTS_PROPERTY_NAME, TrafficVehicleInfo.BRAKE_LIGHTS_PROPERTY_NAME,
            TrafficVehicleInfo.LBLINKER_LIGHTS_PROPERTY_NAME, TrafficVehicleInfo.RBLINKER_LIGHTS_PROPERTY_NAME, TrafficVehicleInfo.EMERGENCY_LIGHTS_PROPERTY_NAME
        };

        private Renderer chassis;
        private ReplayMultipleFloatData data;

        /// <summary>
        /// The chassis renderer of the object's traffic vehicle.
        /// </summary>
        public static Renderer Chassis(GameObject go)
        {
            var graphics = go.GetComponentInChildren<JALTALORTrafficVehicleGraphicsDescriptor>(true);
            return graphics == null ? null : graphics.ChasisRenderer;
        }

        private ReplayMultipleFloatData Current()
        {
            var block = new MaterialPropertyBlock();
            chassis.GetPropertyBlock(block);
            return new ReplayMultipleFloatData(Lights.Select(block.GetFloat).ToList());
        }

        public override bool ShouldAddRecorder()
        {
            return Chassis(gameObject) != null;
        }

        protected override void Init()
        {
            chassis = Chassis(gameObject);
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
