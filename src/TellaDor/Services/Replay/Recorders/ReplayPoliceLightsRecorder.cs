using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records whether an emergency vehicle's blinking lights are lit (its chassis renderer's emergency property), whenever that changes.
    /// </summary>
    public class ReplayPoliceLightsRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.POLICE_LIGHT;

        private bool lit;

        /// <summary>
        /// The chassis renderer of a vehicle whose lights the emergency lights controller blinks.
        /// </summary>
        public static Renderer Chassis(GameObject go)
        {
            var graphics = go.GetComponentInChildren<EmergencyCarLightsController>(true)?.GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
            return graphics == null ? null : graphics.ChasisRenderer;
        }

        private bool Lit()
        {
            var block = new MaterialPropertyBlock();
            Chassis(gameObject).GetPropertyBlock(block);
            return block.GetFloat(VehicleFactory.TrafficVehicleInfo.EMERGENCY_LIGHTS_PROPERTY_NAME) > 0f;
        }

        public override bool ShouldAddRecorder()
        {
            return Chassis(gameObject) != null;
        }

        protected override void Init()
        {
            
        }

        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || lit != Lit();
        }

        protected override void DoRecord()
        {
            lit = Lit();
            new ReplayBoolData(lit).Write(Writer);
        }
    }
}
