/*
 * Stores the running security and efficiency point totals for one replay frame, filled from an
 * InfractionPointsData, from another record, or from two explicit ints. Both totals are written as
 * Int16 in a fixed order, security first, so a record takes 4 bytes.
 */
using System;
using System.IO;
using TellaDor.Services.Infraction;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayInfractionPointsData : ReplayBaseData
    {
        public int CurrentSecurityPoints { get; private set; }
        public int CurrentEfficiencyPoints { get; private set; }

        public ReplayInfractionPointsData()
        {
        }

        public ReplayInfractionPointsData(ReplayInfractionPointsData replayInfractionPointsData)
        {
            CurrentSecurityPoints = replayInfractionPointsData.CurrentSecurityPoints;
            CurrentEfficiencyPoints = replayInfractionPointsData.CurrentEfficiencyPoints;
        }

        public ReplayInfractionPointsData(InfractionPointsData infractionPointsData)
        {
            CurrentSecurityPoints = infractionPointsData.CurrentSecurityPoints;
            CurrentEfficiencyPoints = infractionPointsData.CurrentEfficiencyPoints;
        }

        public ReplayInfractionPointsData(int currentSecurityPoints, int currentEfficiencyPoints)
        {
            CurrentSecurityPoints = currentSecurityPoints;
            CurrentEfficiencyPoints = currentEfficiencyPoints;
        }

        /// <summary>
        /// Read must consume the two Int16 values in the same order Write produced them. A total
        /// beyond the Int16 range has already wrapped, so 33000 is read back as -32536.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            CurrentSecurityPoints = reader.ReadInt16();
            CurrentEfficiencyPoints = reader.ReadInt16();
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write((Int16)CurrentSecurityPoints);
            writer.Write((Int16)CurrentEfficiencyPoints);
        }

        public override void Clear()
        {
        }

        /// <summary>
        /// Two snapshots are equal only when both totals match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var points = obj as ReplayInfractionPointsData;
            if (points.CurrentSecurityPoints != CurrentSecurityPoints) return false;
            if (points.CurrentEfficiencyPoints != CurrentEfficiencyPoints) return false;

          
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
