/*
 * Replay sample for a Color, serialized through BinaryStreamUtils and compared channel by channel.
 * Read and Write both delegate to that helper, so the two calls must stay paired for the stream to
 * line up.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public partial class ReplayColorData : ReplayBaseData
    {

        public ReplayColorData() {}
        public ReplayColorData(Color value)
		{
            this.Value = value;
		}
        
        public override void Read(BinaryReader reader)
		{
			this.Value = BinaryStreamUtils.ReadColor(reader);
		}

		public override void Write(BinaryWriter writer)
		{
			BinaryStreamUtils.Write(writer, Value);
		}

		public override bool Equals(object obj)
		{
			// Each of r, g, b and a goes through MathUtils.AreEquals, and a mismatch in any single
			// channel makes the samples unequal.
			ReplayColorData actualData = obj as ReplayColorData;
            if (!MathUtils.AreEquals(actualData.Value.r, Value.r)) return false;
            if (!MathUtils.AreEquals(actualData.Value.g, Value.g)) return false;
            if (!MathUtils.AreEquals(actualData.Value.b, Value.b)) return false;
            if (!MathUtils.AreEquals(actualData.Value.a, Value.a)) return false;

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
