/*
 * Holds one float per frame, serialized as a 4-byte single, and blends linearly between two frames
 * when they are close enough.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayFloatData : ReplayBaseData
    {
        public float Value = 0;

        public ReplayFloatData()
        {
        }

        public ReplayFloatData(float value)
        {
            Value = value;
        }

        public override void Read(BinaryReader reader)
        {
            Value = reader.ReadSingle();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayFloatData;
            return MathUtils.AreEquals(data.Value, Value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Frames further apart than interpolationLimit go to the base class's Interpolate.
        /// Otherwise it returns a new record lerped between the two values; for example, 2 and 6 at
        /// time 0.25 give 3. Mathf.Lerp clamps time to 0..1.
        /// </summary>
        public override ReplayBaseData Interpolate(ReplayBaseData baseData, ReplayBaseData nextData, float time, int frameDistance)
        {
            if (frameDistance > interpolationLimit)
                return base.Interpolate(baseData, nextData, time, frameDistance);

            var first = baseData as ReplayFloatData;
            var second = nextData as ReplayFloatData;

            return new ReplayFloatData(Mathf.Lerp(first.Value, second.Value, time));
        }

        public override void Clear()
        {
        }
    }
}
