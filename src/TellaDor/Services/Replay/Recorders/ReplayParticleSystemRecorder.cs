/*
 * Snapshots every ParticleSystem under the object, inactive children included, into one
 * list-valued record and writes it whenever the snapshot differs from the last one written. Init
 * fixes the list of systems once, WriteDefaultData writes its length as the entry count, and each
 * later record holds one entry per system in that same order.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the particle systems under the object (emission, start lifetime, active and
    /// emitting) whenever one of them changes.
    /// </summary>
    public class ReplayParticleSystemRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.PARTICLE_SYSTEM_RECORDER;

        private List<ParticleSystem> systems;
        private ReplayMultipleParticleSystemsData data;

        /// <summary>
        /// The particle systems that this recorder follows.
        /// </summary>
        protected virtual IEnumerable<ParticleSystem> RecordedSystems()
        {
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        public override bool ShouldAddRecorder()
        {
            return RecordedSystems().Any();
        }

        /// <summary>
        /// Systems added under the object after this call are not followed, so the list keeps the
        /// length that WriteDefaultData writes.
        /// </summary>
        protected override void Init()
        {
            systems = RecordedSystems().ToList();
        }

        private ReplayMultipleParticleSystemsData Current()
        {
            // Only startLifetime.constant is read, so other parts of the lifetime setting never
            // trigger a record.
            return new ReplayMultipleParticleSystemsData(systems.Select(system => new ReplayParticleSystemData(system.emission.enabled,
                system.main.startLifetime.constant, system.gameObject.activeSelf, system.isEmitting)).ToList());
        }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)systems.Count);
        }

        protected override bool HasToRecord()
        {
            // FirstFrame is tested first because data stays null until the first DoRecord, and the
            // short-circuit keeps data.Equals from running on it.
            return FirstFrame || !data.Equals(Current());
        }

        protected override void DoRecord()
        {
            data = Current();
            data.Write(Writer);
        }
    }
}
