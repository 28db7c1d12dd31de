using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Plays back the particle systems of a snow plough's blades.
    /// </summary>
    public class ReplaySnowplowParticleSystemPlayer : ReplayParticleSystemPlayer
    {
        protected override IEnumerable<ParticleSystem> PlayedSystems()
        {
            return ReplaySnowplowParticleSystemRecorder.SnowplowSystems(gameObject);
        }
    }
}
