/*
 * Stores a fixed number of floats per frame; length is set once by a constructor and bounds every
 * loop. Write emits length 4-byte singles, and Read overwrites the existing list slots in place,
 * so the list must already hold that many elements before reading. Interpolate lerps element by
 * element into a new record.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleFloatData : ReplayBaseData
    {
        public List<float> Status { get; private set; }
        private int length;

        public ReplayMultipleFloatData()
        {
        }

        public ReplayMultipleFloatData(int count)
        {
            length = count;
            Status = new List<float>(length);
            for (int i = 0; i < length; i++)
            {
                Status.Add(0.0f);
            }
        }

        /// <summary>
        /// Keeps the caller's list rather than copying it, whereas the params constructor builds a
        /// new list.
        /// </summary>
        public ReplayMultipleFloatData(List<float> status)
        {
            Status = status;
            length = status.Count;
        }

        public ReplayMultipleFloatData(params float[] values)
        {
            Status = values.ToList();
            length = values.Length;
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < length; i++)
            {
                Status[i] = reader.ReadSingle();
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
            var data = obj as ReplayMultipleFloatData;
            if (ObjectUtil.IsNull(data)) return false;
            if (data.length != length) return false;
            for (int i = 0; i < length; i++)
            {
                if (!MathUtils.AreEquals(data.Status[i], Status[i]))  return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override ReplayBaseData Interpolate(ReplayBaseData baseData, ReplayBaseData nextData, float time, int frameDistance)
        {
            var interpolationStatus = new List<float>();

            var first = baseData as ReplayMultipleFloatData;
            var second = nextData as ReplayMultipleFloatData;

            // The loop runs over the first record's length and expects the second to hold at least
            // as many values. For {0, 10} and {4, 20} at time 0.5 the result is {2, 15}.
            for (int i = 0; i < first.length; i++)
            {
                interpolationStatus.Add(Mathf.Lerp(first.Status[i], second.Status[i], time));
            }

            return new ReplayMultipleFloatData(interpolationStatus);
        }

        public override void Clear()
        {
            // Because the list constructor keeps the caller's list, clearing here empties that
            // list too.
            Status.Clear();
            Status = null;
        }
    }
}
