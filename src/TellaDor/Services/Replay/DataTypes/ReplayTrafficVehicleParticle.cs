/*
 * Captures a traffic vehicle particle effect's lifetime, emission flag and GoEnabled flag, written
 * as a float followed by two bools for a 6-byte record.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayTrafficVehicleParticle : ReplayBaseData
    {
        public float StartLifeTime { get; private set; }
        public bool EmissionEnabled { get; private set; }

        public bool GoEnabled { get; private set; }

        public ReplayTrafficVehicleParticle()
        {
        }

        public ReplayTrafficVehicleParticle(bool emissionEnabled, float startLifeTime, bool goEnabled)
        {
            EmissionEnabled = emissionEnabled;
            StartLifeTime = startLifeTime;
            GoEnabled = goEnabled;
        }

        /// <summary>
        /// Must read the float and then the two bools in the order Write emits them, since the
        /// stream has no field markers.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            StartLifeTime = reader.ReadSingle();
            EmissionEnabled = reader.ReadBoolean();
            GoEnabled = reader.ReadBoolean();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(StartLifeTime);
            writer.Write(EmissionEnabled);
            writer.Write(GoEnabled);
        }

        /// <summary>
        /// GoEnabled is not compared, so records that differ only there count as equal; lifetime is
        /// compared with MathUtils.AreEquals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var data = obj as ReplayTrafficVehicleParticle;
            if (!MathUtils.AreEquals(StartLifeTime, data.StartLifeTime)) return false;
            if (EmissionEnabled != data.EmissionEnabled) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Clear()
        {
        }
    }
}
