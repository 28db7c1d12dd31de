/*
 * Captures one snapshot of environment state (daytime, weather, intensity, wind intensity and
 * direction, plus a per-modifier flag map) and round-trips it through a binary stream. A snapshot
 * comes either from a live IEnvironmentConfiguration or from another snapshot. Both paths build a
 * fresh dictionary, so later changes to the source do not alter the record. Write and Read must
 * keep the same field order because the stream carries no tags, and Equals compares every scalar
 * and every map entry.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayEnvironmentData : ReplayBaseData
    {
        public TDaytime Daytime { get; private set; }
        public TWeather Weather { get; private set; }
        public TIntensity Intensity { get; private set; }
        public TIntensity IntensityWind { get; private set; }
        public TDirection DirectionWind { get; private set; }
        /// <summary>
        /// Per-modifier flag captured with the snapshot, serialized as an Int16 count followed by
        /// key/value pairs.
        /// </summary>
        public Dictionary<TModifier, bool> CurrentModifierEventsState { get; } = new Dictionary<TModifier, bool>();

        public ReplayEnvironmentData()
        {
        }

        /// <summary>
        /// Copies entries one by one into a new dictionary instead of sharing the source's, so
        /// clearing or editing either snapshot leaves the other intact.
        /// </summary>
        public ReplayEnvironmentData(ReplayEnvironmentData replayEnvironmentData)
        {
            Daytime = replayEnvironmentData.Daytime;
            Weather = replayEnvironmentData.Weather;
            Intensity = replayEnvironmentData.Intensity;
            IntensityWind = replayEnvironmentData.IntensityWind;
            DirectionWind = replayEnvironmentData.DirectionWind;

            CurrentModifierEventsState = new Dictionary<TModifier, bool>();
            foreach (var current in replayEnvironmentData.CurrentModifierEventsState)
            {
                CurrentModifierEventsState.Add(current.Key, current.Value);
            }
        }

        public ReplayEnvironmentData(IEnvironmentConfiguration envConfig)
        {
            Daytime = envConfig.CurrentDaytime;
            Weather = envConfig.CurrentWeather;
            Intensity = envConfig.CurrentIntensity;
            IntensityWind = envConfig.CurrentIntensityWind;
            DirectionWind = envConfig.CurrentDirectionWind;

            CurrentModifierEventsState = new Dictionary<TModifier, bool>();
            foreach (var current in envConfig.CurrentModifierEventsState)
            {
                CurrentModifierEventsState.Add(current.Key, current.Value);
            }
        }

        /// <summary>
        /// Reads five Int16 enum values, then an Int16 entry count and that many key/bool pairs, in
        /// exactly the order Write emits them.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            Daytime = (TDaytime)reader.ReadInt16();
            Weather = (TWeather)reader.ReadInt16();
            Intensity = (TIntensity)reader.ReadInt16();
            IntensityWind = (TIntensity)reader.ReadInt16();
            DirectionWind = (TDirection)reader.ReadInt16();
            // Emptied first because Dictionary.Add throws on a key already present, which would
            // happen when a reused instance is read again.
            CurrentModifierEventsState.Clear();
            var count = reader.ReadInt16();
            for (int i = 0; i < count; i++)
                CurrentModifierEventsState.Add((TModifier)reader.ReadInt16(), reader.ReadBoolean());
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write((Int16)Daytime);
            writer.Write((Int16)Weather);
            writer.Write((Int16)Intensity);
            writer.Write((Int16)IntensityWind);
            writer.Write((Int16)DirectionWind);

            // The count is narrowed to Int16 and written ahead of the pairs so Read knows how many
            // to consume. With two modifiers a record is 5×2 + 2 + 2×(2 + 1) = 18 bytes.
            writer.Write((Int16)CurrentModifierEventsState.Count);
            foreach (var state in this.CurrentModifierEventsState)
            {
                writer.Write((Int16)state.Key);
                writer.Write(state.Value);
            }
        }

        public override bool Equals(object obj)
        {
            ReplayEnvironmentData data = obj as ReplayEnvironmentData;
            if (data.Daytime != Daytime) return false;
            if (data.Weather != Weather) return false;
            if (data.Intensity != Intensity) return false;
            if (data.IntensityWind != IntensityWind) return false;
            if (data.DirectionWind != DirectionWind) return false;
            // Equal counts plus a match for each of this instance's keys means both maps hold the
            // same entries.
            if (data.CurrentModifierEventsState.Count != CurrentModifierEventsState.Count) return false;
            foreach (var state in this.CurrentModifierEventsState)
            {
                if (data.CurrentModifierEventsState[state.Key] != this.CurrentModifierEventsState[state.Key]) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Clear()
        {
            // Only the modifier map is emptied; the scalar fields keep their values.
            if (ObjectUtil.IsNull(CurrentModifierEventsState)) return;
            CurrentModifierEventsState.Clear();
        }
    }
}
