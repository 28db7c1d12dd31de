/*
 * Stores a jagged grid of ints whose shape is fixed at construction and never written to the
 * stream. Write emits every cell as an Int32, row by row, and Read fills the existing rows in the
 * same order, so reader and writer must be built with the same row lengths. The parameterless
 * constructor leaves no rows, which makes Read and Write no-ops.
 */
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleArrayIntData : ReplayBaseData
    {
        public int[][] Status { get; private set; }
        /// <summary>
        /// Row count and per-row lengths drive every loop; Clear does not reset them.
        /// </summary>
        private int length;
        private int[] lengths;

        public ReplayMultipleArrayIntData()
        {
        }

        /// <summary>
        /// Each entry of rowLengths is the length of one row, all starting at zero.
        /// </summary>
        public ReplayMultipleArrayIntData(int[] rowLengths)
        {
            // For rowLengths {2, 3}, Status gets two rows and Write later emits 5 Int32 values, 20
            // bytes. The lengths field keeps the caller's array itself.
            length = rowLengths.Length;
            lengths = rowLengths;
            Status = new int[length][];
            for (int i = 0; i < length; i++)
            {
                Status[i] = new int[lengths[i]];
            }
        }

        public ReplayMultipleArrayIntData(int[][] status)
        {
            // Keeps the caller's array, not a copy, so changes made through either reference are
            // seen by both.
            Status = status;
            length = status.Length;
            lengths = new int[length];
            for (int i = 0; i < length; i++)
            {
                lengths[i] = Status[i].Length;
            }
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < lengths[i]; j++)
                {
                    Status[i][j] = reader.ReadInt32();
                }
            }
        }

        public override void Write(BinaryWriter writer)
        {
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < lengths[i]; j++)
                {
                    writer.Write(Status[i][j]);
                }
            }
        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayMultipleArrayIntData;
            if (ObjectUtil.IsNull(data)) return false;
            if (data.length != length) return false;
            // Rows are walked by this instance's lengths, so only the outer row count is checked
            // against the other record.
            for (int i = 0; i < length; i++)
            {
                for (int j = 0; j < lengths[i]; j++)
                {
                    if (!data.Status[i][j].Equals(Status[i][j])) return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Clear()
        {
            if (Status != null)
            {
                for (int i = 0; i < length; i++)
                {
                    Status[i] = null;
                }

                Status = null;
            }
        }
    }
}
