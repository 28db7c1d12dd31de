/*
 * Records one infraction event (id, category, count, locution key, time and points), copied either
 * from an InfractionEventData or from another record, and round-trips it through a binary stream.
 * The stream has no field tags, so Read must mirror Write's order exactly.
 */
using System;
using System.IO;
using TellaDor.Services.Infraction;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayInfractionData : ReplayBaseData
    {
        public InfractionId Id { get; private set; }
        public Category Category { get; private set; }
        public int Count { get; private set; }
        public string LocutionKey { get; private set; }
        public float Time { get; private set; }
        public int Points { get; private set; }

        public ReplayInfractionData()
        {
        }

        public ReplayInfractionData(ReplayInfractionData replayInfractionData)
        {
            Id = replayInfractionData.Id;
            Category = replayInfractionData.Category;
            Count = replayInfractionData.Count;
            LocutionKey = replayInfractionData.LocutionKey;
            Time = replayInfractionData.Time;
            Points = replayInfractionData.Points;
        }

        public ReplayInfractionData(InfractionEventData eventData)
        {
            Id = eventData.Id;
            Category = eventData.Category;
            Count = eventData.Count;
            LocutionKey = eventData.LocutionKey;
            Time = eventData.Time;
            Points = eventData.Points;
        }


        /// <summary>
        /// Reads back the layout Write produces: three Int16 values, a length-prefixed string, a
        /// 4-byte float and a final Int16. Numbers outside the Int16 range wrapped on write, so a
        /// Count of 40000 reads back as -25536.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            Id = (InfractionId)reader.ReadInt16();
            Category = (Category)reader.ReadInt16();
            Count = reader.ReadInt16();
            LocutionKey = reader.ReadString();
            Time = reader.ReadSingle();
            Points = reader.ReadInt16();
        }

        /// <summary>
        /// Id, category, count and points are narrowed to Int16 and time is kept as a float;
        /// LocutionKey is written as a length-prefixed string.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            writer.Write((Int16)Id);
            writer.Write((Int16)Category);
            writer.Write((Int16)Count);
            // LocutionKey must be non-null here, because BinaryWriter.Write(string) rejects null.
            writer.Write(LocutionKey);
            writer.Write(Time);
            writer.Write((Int16)Points);
        }

        public override void Clear()
        {
        }

        /// <summary>
        /// All six fields must match for two records to be equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var data = obj as ReplayInfractionData;
            if (data.Id != Id) return false;
            if (data.Category != Category) return false;
            if (data.Count != Count) return false;
            if (data.LocutionKey != LocutionKey) return false;
            // Time is compared with exact float equality, unlike the MathUtils.AreEquals
            // comparison used by the float record types.
            if (data.Time != Time) return false;
            if (data.Points != Points) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
