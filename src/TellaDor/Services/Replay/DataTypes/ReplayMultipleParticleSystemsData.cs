/*
 * Groups a fixed number of particle system records per frame and delegates serialization and
 * equality to each element. The count constructor fills the list with placeholder records so Read
 * can call each one's Read in place. The list constructor reuses that and then replaces each
 * placeholder with a copy of the matching source record. Each element writes its own dynamic flag,
 * so Read picks the right layout per element from the stream.
 */
using System.Collections.Generic;
using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleParticleSystemsData : ReplayBaseData
    {
        public List<ReplayParticleSystemData> ReplayParticleSystemsData = new List<ReplayParticleSystemData>();
        private int length;


        public ReplayMultipleParticleSystemsData()
        {
        }

        public ReplayMultipleParticleSystemsData(int count)
        {
            length = count;
            ReplayParticleSystemsData = new List<ReplayParticleSystemData>(length);
            for (int i = 0; i < length; i++)
            {
                ReplayParticleSystemsData.Add(new ReplayParticleSystemData());
            }
        }

        /// <summary>
        /// isDynamic chooses which fields are copied for all elements. The static form copies
        /// EmissionEnabled, StartLifeTime, GoEnabled and IsEmitting. The dynamic form copies
        /// StartColor, StartSpeed, StartSize and MaterialName instead of GoEnabled, and marks each
        /// copy dynamic through that constructor's default.
        /// </summary>
        public ReplayMultipleParticleSystemsData(List<ReplayParticleSystemData> replayParticleSystems, bool isDynamic = false) : this(replayParticleSystems.Count)
        {
            for (int i = 0; i < length; i++)
            {
                if (!isDynamic)
                    ReplayParticleSystemsData[i] = new ReplayParticleSystemData(
                        replayParticleSystems[i].EmissionEnabled,
                        replayParticleSystems[i].StartLifeTime,
                        replayParticleSystems[i].GoEnabled,
                        replayParticleSystems[i].IsEmitting);
                else
                    ReplayParticleSystemsData[i] = new ReplayParticleSystemData(
                        replayParticleSystems[i].EmissionEnabled,
                        replayParticleSystems[i].StartLifeTime,
                        replayParticleSystems[i].IsEmitting,
                        replayParticleSystems[i].StartColor,
                        replayParticleSystems[i].StartSpeed,
                        replayParticleSystems[i].StartSize,
                        replayParticleSystems[i].MaterialName);
            }
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < length; i++)
            {
                ReplayParticleSystemsData[i].Read(reader);
            }
        }

        public override void Write(BinaryWriter writer)
        {
            // Write walks the whole list while Read walks length entries; the two agree when the
            // list was built by these constructors.
            foreach (var item in ReplayParticleSystemsData)
            {
                item.Write(writer);
            }
        }

        public override bool Equals(object obj)
        {
            var data = obj as ReplayMultipleParticleSystemsData;
            if (ObjectUtil.IsNull(data)) return false;
            // Element equality is ReplayParticleSystemData.Equals, which compares only some of the
            // element's fields.
            if (data.length != length) return false;
            for (int i = 0; i < length; i++)
            {
                if (!data.ReplayParticleSystemsData[i].Equals(ReplayParticleSystemsData[i])) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Clear()
        {
            if (ObjectUtil.IsNotNull(ReplayParticleSystemsData))
            {
                ReplayParticleSystemsData.Clear();
                ReplayParticleSystemsData = null;
            }
        }
    }
}
