/*
 * Stores a local rotation per frame, packing each quaternion component into a 16-bit fixed-point
 * value for an 8-byte record.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayRotationData : ReplayBaseData
    {
        public Quaternion Rotation { get; set; }

        public ReplayRotationData()
        {
        }
        /// <summary>
        /// Captures localRotation, so the value is relative to the parent transform.
        /// </summary>
        public ReplayRotationData(Transform transform)
        {
            Rotation = transform.localRotation;
        }

        public ReplayRotationData(Quaternion rotation)
        {
            Rotation = rotation;
        }

        public override void Read(BinaryReader reader)
        {
            // Each component was stored as hundredths, so dividing by 100 restores it with 0.01
            // precision; the rebuilt quaternion is generally not exactly unit length.
            float x = reader.ReadInt16() / 100f;
            float y = reader.ReadInt16() / 100f;
            float z = reader.ReadInt16() / 100f;
            float w = reader.ReadInt16() / 100f;
            Rotation = new Quaternion(x, y, z, w);

        }

        public override void Write(BinaryWriter writer)
        {
            // The cast truncates toward zero: 0.7071 becomes 70 and reads back as 0.70.
            writer.Write((short)(Rotation.x * 100));
            writer.Write((short)(Rotation.y * 100));
            writer.Write((short)(Rotation.z * 100));
            writer.Write((short)(Rotation.w * 100));

        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayRotationData;
            if (data.Rotation != Rotation) return false;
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
