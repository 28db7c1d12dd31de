/*
 * Holds one replay sample of an animator's velocity and playing flag. The sample is serialized as
 * a float followed by a bool. Read must take the fields in the same order Write emits them,
 * because the stream carries no field tags.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayAnimatorData : ReplayBaseData
    {
        public float Velocity { get; private set; }
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// The parameterless constructor leaves Velocity at 0 and IsPlaying false until Read fills
        /// them.
        /// </summary>
        public ReplayAnimatorData()
        {
        }

        public ReplayAnimatorData(float velocity, bool isPlaying)
        {
            Velocity = velocity;
            IsPlaying = isPlaying;
        }

        public override void Read(BinaryReader reader)
        {
            Velocity = reader.ReadSingle();
            IsPlaying = reader.ReadBoolean();
        }
        public override void Write(BinaryWriter writer)
        {
            writer.Write(Velocity);
            writer.Write(IsPlaying);
        }

        /// <summary>
        /// Velocity is compared through MathUtils.AreEquals rather than ==, so floats that the
        /// helper treats as equal do not mark a change. IsPlaying must match exactly.
        /// </summary>
        public override bool Equals(object obj)
        {
            ReplayAnimatorData actualData = obj as ReplayAnimatorData;
            if (!MathUtils.AreEquals(Velocity, actualData.Velocity)) return false;
            if (actualData.IsPlaying != IsPlaying) return false;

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
