/*
 * Replay sample holding a single bool, written and read as one byte by BinaryWriter and
 * BinaryReader. Two samples are equal when their Status values match.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
	public class ReplayBoolData : ReplayBaseData
	{
		public bool Status { get; private set; }

		/// <summary>
		/// Status stays false until Read runs.
		/// </summary>
		public ReplayBoolData() { }
		public ReplayBoolData(bool status)
		{
			this.Status = status;
		}
        
        public override void Read(BinaryReader reader)
		{
			this.Status = reader.ReadBoolean();
		}
        
		public override void Write(BinaryWriter writer)
		{
			writer.Write(this.Status);
		}

		public override bool Equals(object obj)
		{
			ReplayBoolData actualData = obj as ReplayBoolData;
			return actualData.Status == this.Status;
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
