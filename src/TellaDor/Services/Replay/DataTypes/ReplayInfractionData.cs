using System;
using System.IO;
using TellaDor.Services.Infraction;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// One infraction event: its id, category, count, spoken text key, time and points.
    /// </summary>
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

        /// <summary>
        /// Copies every field from another infraction frame.
        /// </summary>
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
        /// Time is read back as a whole number, so fractions recorded in the float are lost.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            Id = (InfractionId)reader.ReadInt16();
            Category = (Category)reader.ReadInt16();
            Count = reader.ReadInt16();
            LocutionKey = reader.ReadString();
            // Example: a Time of 12.7 is written as 12 and comes back as 12.0.
            Time = reader.ReadInt16();
            Points = reader.ReadInt16();
        }

        /// <summary>
        /// Id, category, count, time and points are all narrowed to Int16; LocutionKey is written
        /// as a length-prefixed string.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            writer.Write((Int16)Id);
            writer.Write((Int16)Category);
            writer.Write((Int16)Count);
            // BinaryWriter.Write(string) throws on null, so LocutionKey must be set before
            // writing.
            writer.Write(LocutionKey);
            writer.Write((Int16)Time);
            writer.Write((Int16)Points);
        }

        public override void Clear()
        {
        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayInfractionData;
            if (data.Id != Id) return false;
            if (data.Category != Category) return false;
            if (data.Count != Count) return false;
            if (data.LocutionKey != LocutionKey) return false;
            // Time is compared exactly here, so a frame built from an event and the same frame
            // read back can differ by the dropped fraction.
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
