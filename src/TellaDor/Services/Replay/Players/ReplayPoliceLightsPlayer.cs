using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Lights or darkens an emergency vehicle's blinking lights as they were in the recording; its own blinking is stopped.
    /// </summary>
    public class ReplayPoliceLightsPlayer : ReplayBasePlayer<ReplayBoolData>
    {
        private Renderer chassis;

        public override void InitPlayer()
        {
            chassis = ReplayPoliceLightsRecorder.Chassis(gameObject);
            var blinking = GetComponentInChildren<EmergencyCarLightsController>(true);
            if (blinking != null) blinking.enabled = false;
        }

        public override void Play(int index)
        {
            if (chassis == null || !RecordData.TryGet(index, out var data) || data == null) return;
            var block = new MaterialPropertyBlock();
            chassis.GetPropertyBlock(block);
            block.SetFloat(VehicleFactory.TrafficVehicleInfo.EMERGENCY_LIGHTS_PROPERTY_NAME, data.Status ? 8f : 0f);
            chassis.SetPropertyBlock(block);
        }

        protected override void DoDestroy()
        {
        }
    }
}
