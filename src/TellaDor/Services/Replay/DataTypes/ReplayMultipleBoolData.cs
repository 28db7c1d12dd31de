/*
 * Replay sample holding a fixed-length list of bools. The count is set at construction and is
 * never written to the stream, so the reading side must build the instance with the same count
 * before calling Read. Read then overwrites the existing slots one byte at a time.
 */
using System.Collections.Generic;
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
	public class ReplayMultipleBoolData : ReplayBaseData
	{
		/// <summary>
		/// Number of bools that are read, written and compared, taken from the constructor argument
		/// or the list's Count. The parameterless constructor leaves it at 0 and Status null, so
		/// Read and Write then do nothing.
		/// </summary>
		int length;
		public List<bool> Status { get; private set; }

		public ReplayMultipleBoolData() { }
		public ReplayMultipleBoolData(int count)
		{
			this.length = count;
			this.Status = new List<bool>();
			for (int i = 0; i < length; i++)
			{
				Status.Add(false);
			}
		}
		public ReplayMultipleBoolData(List<bool> status)
		{
			// The list reference is stored as given, so later changes made through the caller's
			// list show up in this sample.
			this.Status = status;
			length = status.Count;
		}

        public override void Read(BinaryReader reader)
		{
			for (int i = 0; i < length; i++)
				this.Status[i] = reader.ReadBoolean();
		}

		public override void Write(BinaryWriter writer)
		{
			for (int i = 0; i < length; i++)
				writer.Write(this.Status[i]);
		}
		public override bool Equals(object obj)
		{
			ReplayMultipleBoolData actualData = obj as ReplayMultipleBoolData;
			if (ObjectUtil.IsNull(actualData)) return false;
			// Lists of different length are unequal; otherwise the bools are compared pairwise in
			// order.
			if (actualData.length != length) return false;

			for (int i = 0; i < length; i++)
			{
				if (!actualData.Status[i].Equals(Status[i])) return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override void Clear()
		{
			// Returns early when the list is already null, so Clear can be called more than once.
			if (ObjectUtil.IsNull(Status)) return;

			Status.Clear();
			Status = null;
		}
	}
}
