using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the particle systems of a snow plough's blades.
    /// </summary>
    public class ReplaySnowplowParticleSystemRecorder : ReplayParticleSystemRecorder
    {
        public override RecorderID ID => RecorderID.SNOW_PLOW_PARTICLE_RECORDER;

        protected override IEnumerable<ParticleSystem> RecordedSystems()
        {
            return SnowplowSystems(gameObject);
        }

        /// <summary>
        /// The particle systems of the blades of the object's snow plough.
        /// </summary>
        public static IEnumerable<ParticleSystem> SnowplowSystems(GameObject go)
        {
            var plow = go.GetComponentInChildren<SnowPlowDescriptor>(true);
            if (plow == null) return Enumerable.Empty<ParticleSystem>();
            return plow.snowPlowObjects.Where(blade => blade._particleSystem != null && blade._particleSystem.particleSystemGO != null)
                .SelectMany(blade => blade._particleSystem.particleSystemGO.GetComponentsInChildren<ParticleSystem>(true));
        }
    }
}
