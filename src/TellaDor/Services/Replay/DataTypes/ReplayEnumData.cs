/*
 * Replay sample for an enum value, stored and serialized as a 16-bit short, which takes two bytes
 * in the stream.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
	public class ReplayEnumData : ReplayBaseData
	{
		public short Value { get; private set; }
		public ReplayEnumData() { }
		public ReplayEnumData(short enumValue)
		{
			this.Value = enumValue;
		}
		/// <summary>
		/// The int is cast to short, which in an unchecked context keeps only the low 16 bits. For
		/// example, 70000 becomes 4464, so enum values outside the short range do not survive the
		/// round trip.
		/// </summary>
		public ReplayEnumData(int enumValue)
		{
			this.Value = (short)enumValue;
		}         
		public override void Read(BinaryReader reader)
		{
			this.Value = reader.ReadInt16();
		}
		public override void Write(BinaryWriter writer)
		{
			writer.Write(this.Value);
		}
		public override bool Equals(object obj)
		{
			ReplayEnumData actualData = obj as ReplayEnumData;
			// Equal exactly when the two short values match.
			return actualData.Value != this.Value ? false : true;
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
