/*
 * Records one animation state hash per frame. Only the hash is serialized, so fixedTime is set
 * only by the constructor or by Interpolate and keeps its prior value after Read.
 */
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayPassengerAnimationData : ReplayBaseData
    {
        public int fullPathHash;
        public float fixedTime;

        public ReplayPassengerAnimationData()
        {
        }

        public ReplayPassengerAnimationData(int hash, float fixedTime = 0f)
        {
            fullPathHash = hash;
            this.fixedTime = fixedTime;
        }

        public override void Read(BinaryReader reader)
        {
            fullPathHash = reader.ReadInt32();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(fullPathHash);
        }

        /// <summary>
        /// Keeps the earlier frame's hash and turns ratio into a time offset across the gap. With a
        /// fixed step of 0.02 s, frameDistance 5 and ratio 0.4, fixedTime is 0.02 × 5 × 0.4 = 0.04.
        /// nextData is not read.
        /// </summary>
        public override ReplayBaseData Interpolate(ReplayBaseData baseData, ReplayBaseData nextData, float ratio, int frameDistance)
        {
            var first = baseData as ReplayPassengerAnimationData;
            float max = Time.fixedDeltaTime * frameDistance;
            float fixedTime = max * ratio;

            return new ReplayPassengerAnimationData(first.fullPathHash, fixedTime);
        }

     

        public override void Clear()
        {
        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayPassengerAnimationData;
            return data.fullPathHash == fullPathHash;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
