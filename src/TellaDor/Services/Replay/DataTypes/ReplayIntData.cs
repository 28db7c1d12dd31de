/*
 * Holds one int per frame as a full 4-byte Int32, so unlike the Int16-narrowed record types no
 * range is lost on write.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayIntData : ReplayBaseData
    {
        public int Value = 0;

        public ReplayIntData()
        {
        }

        public ReplayIntData(int value)
        {
            Value = value;
        }

        public override void Read(BinaryReader reader)
        {
            Value = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        /// <summary>
        /// Equality is an exact integer comparison. Interpolate is not overridden here, so blending
        /// is whatever the base class does.
        /// </summary>
        public override bool Equals(object obj)
        {
            var data = obj as ReplayIntData;
            return data.Value.Equals(Value);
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
