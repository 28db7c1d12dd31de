using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records a traffic vehicle's dust particles (emission, start lifetime and active) whenever they change.
    /// </summary>
    public class ReplayTrafficVehicleParticlesRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.TRAFFIC_PARTICLES_RECORDER;

        private ReplayTrafficVehicleParticle data;

        /// <summary>
        /// The traffic vehicle's dust particle system: the copy it made at its pivot, else the one of its graphics.
        /// </summary>
        public static ParticleSystem Dust(GameObject go)
        {
            var graphics = go.GetComponentInChildren<JALTALORTrafficVehicleGraphicsDescriptor>(true);
            if (graphics == null) return null;
            return graphics.DustParticleClone != null ? graphics.DustParticleClone : graphics.DustParticleSystem;
        }

        private ReplayTrafficVehicleParticle Current()
        {
            var dust = Dust(gameObject);
            return new ReplayTrafficVehicleParticle(dust.emission.enabled, dust.main.startLifetime.constant, dust.gameObject.activeSelf);
        }

        public override bool ShouldAddRecorder()
        {
            return Dust(gameObject) != null;
        }

        protected override void Init()
        {
            
        }

        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || !data.Equals(Current());
        }

        protected override void DoRecord()
        {
            data = Current();
            data.Write(Writer);
        }
    }
}
