/*
 * Int counterpart of the multi-float record: a fixed count of Int32 values per frame, written and
 * read in index order with no length prefix, so both sides must be constructed with the same
 * count.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleIntData : ReplayBaseData
    {
        public List<int> Status { get; private set; }
        private int length;

        public ReplayMultipleIntData()
        {
        }

        public ReplayMultipleIntData(int count)
        {
            length = count;
            Status = new List<int>(length);
            for (int i = 0; i < length; i++)
            {
                Status.Add(0);
            }
        }

        /// <summary>
        /// Shares the caller's list; the params constructor instead copies the values into a new
        /// list.
        /// </summary>
        public ReplayMultipleIntData(List<int> status)
        {
            Status = status;
            length = status.Count;
        }

        public ReplayMultipleIntData(params int[] values)
        {
            Status = values.ToList();
            length = values.Length;
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < length; i++)
            {
                Status[i] = reader.ReadInt32();
            }
        }

        public override void Write(BinaryWriter writer)
        {
            for (int i = 0; i < length; i++)
            {
                writer.Write(Status[i]);
            }
        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayMultipleIntData;
            if (ObjectUtil.IsNull(data)) return false;
            // Counts must match before the element loop, which compares each pair exactly.
            if (data.length != length) return false;
            for (int i = 0; i < length; i++)
            {
                if (!data.Status[i].Equals(Status[i])) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Clear()
        {
            // The null check lets Clear run twice or on a default-constructed record. As in the
            // float version, it also empties a list shared through the list constructor.
            if (Status != null)
            {
                Status.Clear();
                Status = null;
            }
        }
    }
}
