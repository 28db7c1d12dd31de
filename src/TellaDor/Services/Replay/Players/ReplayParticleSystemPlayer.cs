/*
 * Replays particle systems. InitPlayer captures the systems once, LoadDefaultData reads the
 * per-frame count, and NewData sizes frames to it. Play pairs system i with recorded entry i and
 * applies the active state, emission flag and start lifetime. It then starts or stops emission
 * only when the recorded emitting state differs from the current one. The order of PlayedSystems
 * must match the order the recorder used, or the values land on the wrong systems.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives the particle systems under the object their recorded emission, start lifetime,
    /// active state and emitting state.
    /// </summary>
    public class ReplayParticleSystemPlayer : ReplayBasePlayer<ReplayMultipleParticleSystemsData>
    {
        private List<ParticleSystem> systems;
        private int count;

        /// <summary>
        /// The particle systems that this player drives, found as its recorder found them.
        /// </summary>
        protected virtual IEnumerable<ParticleSystem> PlayedSystems()
        {
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        public override void InitPlayer()
        {
            // Cached here, so InitPlayer must run before Play, which reads this list.
            systems = PlayedSystems().ToList();
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            // Entries per frame, read from the recording header.
            count = reader.ReadInt16();
        }

        protected override ReplayMultipleParticleSystemsData NewData()
        {
            return new ReplayMultipleParticleSystemsData(count);
        }

        public override void Play(int index)
        {
            if (!RecordData.TryGet(index, out var data) || data == null) return;
            // Runs up to the shorter of the captured systems and the recorded entries.
            for (int i = 0; i < systems.Count && i < data.ReplayParticleSystemsData.Count; i++)
            {
                var system = systems[i];
                var recorded = data.ReplayParticleSystemsData[i];
                // The object's active state is set first, so the Play or Stop below acts on an
                // object in its recorded state.
                if (system.gameObject.activeSelf != recorded.GoEnabled) system.gameObject.SetActive(recorded.GoEnabled);
                // Unity's particle modules are handles to the system itself, so setting fields
                // through this local changes the live system.
                var emission = system.emission;
                emission.enabled = recorded.EmissionEnabled;
                var main = system.main;
                main.startLifetime = recorded.StartLifeTime;
                // Play and Stop are called only when the emitting state changes, so a system that
                // keeps emitting is not restarted every frame.
                if (recorded.IsEmitting && !system.isEmitting) system.Play();
                else if (!recorded.IsEmitting && system.isEmitting) system.Stop();
            }
        }

        protected override void DoDestroy()
        {
        }
    }
}
