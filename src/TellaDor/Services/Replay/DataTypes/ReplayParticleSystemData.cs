/*
 * Captures one particle system's state in one of two layouts chosen by IsDynamic. Static records
 * carry emission, emitting, lifetime and GoEnabled. Dynamic records carry start color, speed, size
 * and a material name in place of GoEnabled. The flag is written before the branch-dependent
 * fields so Read can tell which layout follows.
 */
using System;
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayParticleSystemData : ReplayBaseData
    {
        public float StartLifeTime { get; private set; }
        public bool EmissionEnabled { get; private set; }

        public bool GoEnabled { get; private set; }
        public bool IsEmitting { get; private set; }
        public float StartColor { get; private set; }
        public float StartSpeed { get; private set; }
        public float StartSize { get; private set; }
        public string MaterialName { get; private set; }
        public bool IsDynamic { get; private set; }

        public ReplayParticleSystemData()
        {
        }

        /// <summary>
        /// Dynamic form: isDynamic defaults to true, and GoEnabled is left false.
        /// </summary>
        public ReplayParticleSystemData(bool emissionEnabled, float startLifeTime, bool isEmitting, float startColor, float startSpeed, float startSize, string materialName, bool isDynamic = true)
        {
            EmissionEnabled = emissionEnabled;
            StartLifeTime = startLifeTime;
            IsEmitting = isEmitting;
            StartColor = startColor;
            MaterialName = materialName;
            StartSpeed = startSpeed;
            StartSize = startSize;

            IsDynamic = isDynamic;
        }

        /// <summary>
        /// Static form: isDynamic defaults to false, and the color, speed, size and material fields
        /// stay at their defaults.
        /// </summary>
        public ReplayParticleSystemData(bool emissionEnabled, float startLifeTime, bool goEnabled, bool isEmitting, bool isDynamic = false)
        {
            EmissionEnabled = emissionEnabled;
            StartLifeTime = startLifeTime;
            GoEnabled = goEnabled;
            IsEmitting = isEmitting;
            IsDynamic = isDynamic;
        }

        /// <summary>
        /// Reads the three flags and the lifetime first, then branches on the IsDynamic just read.
        /// A static record is 1+1+1+4+1 = 8 bytes; a dynamic one is 7 header bytes plus 12 bytes of
        /// floats plus the length-prefixed material name.
        /// </summary>
        public override void Read(BinaryReader reader)
        {
            EmissionEnabled = reader.ReadBoolean();
            IsEmitting = reader.ReadBoolean();
            IsDynamic = reader.ReadBoolean();
            StartLifeTime = reader.ReadSingle();
            if (IsDynamic)
            {
                StartColor = reader.ReadSingle();
                StartSpeed = reader.ReadSingle();
                StartSize = reader.ReadSingle();
                MaterialName = reader.ReadString();
            }
            else
            {
                GoEnabled = reader.ReadBoolean();
            }
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(EmissionEnabled);
            writer.Write(IsEmitting);
            writer.Write(IsDynamic);
            writer.Write(StartLifeTime);
            if (IsDynamic)
            {
                writer.Write(StartColor);
                writer.Write(StartSpeed);
                writer.Write(StartSize);
                // MaterialName must be non-null for a dynamic record, since
                // BinaryWriter.Write(string) rejects null.
                writer.Write(MaterialName);
            }
            else
            {
                writer.Write(GoEnabled);
            }
        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayParticleSystemData;
            if (EmissionEnabled != data.EmissionEnabled) return false;
            if (IsEmitting != data.IsEmitting) return false;
            if (!MathUtils.AreEquals(StartLifeTime, data.StartLifeTime)) return false;
            // The branch follows this instance's IsDynamic; StartSpeed, StartSize and GoEnabled
            // never take part in equality.
            if (IsDynamic)
            {
                if (!MathUtils.AreEquals(StartColor, data.StartColor)) return false;
                if (!MaterialName.Equals(data.MaterialName)) return false;
            }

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
