/*
 * Replays a traffic vehicle's light values as float properties on its chassis renderer. Value i is
 * written to the property named Lights[i] in ReplayTrafficVehicleLightsRecorder, the same list the
 * recorder reads from.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives a traffic vehicle's chassis renderer its recorded light properties.
    /// </summary>
    public class ReplayTrafficVehicleLightsPlayer : ReplayBasePlayer<ReplayMultipleFloatData>
    {
        /// <summary>
        /// Floats per frame, read from the recording header.
        /// </summary>
        private int count;

        public override void LoadDefaultData(System.IO.BinaryReader reader)
        {
            count = reader.ReadInt16();
        }

        protected override ReplayMultipleFloatData NewData()
        {
            return new ReplayMultipleFloatData(count);
        }

        public override void Play(int index)
        {
            var chassis = ReplayTrafficVehicleLightsRecorder.Chassis(gameObject);
            if (chassis == null || !RecordData.TryGet(index, out var data) || data == null) return;
            // A MaterialPropertyBlock sets values for this renderer alone, without changing or
            // copying its material.
            var block = new MaterialPropertyBlock();
            // Reads the renderer's current block first, so properties set elsewhere are kept when
            // the block is written back.
            chassis.GetPropertyBlock(block);
            // Stops at the shorter of the property list and the recorded values.
            for (int i = 0; i < ReplayTrafficVehicleLightsRecorder.Lights.Length && i < data.Status.Count; i++)
                block.SetFloat(ReplayTrafficVehicleLightsRecorder.Lights[i], data.Status[i]);
            chassis.SetPropertyBlock(block);
        }

        protected override void DoDestroy()
        {
        }
    }
}
