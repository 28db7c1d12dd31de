/*
 * Replays a traffic vehicle's dust particles: active state, emission flag and start lifetime.
 * Unlike the multi-system player, it never calls Play or Stop.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives a traffic vehicle's dust particles their recorded emission, start lifetime and active state.
    /// </summary>
    public class ReplayTrafficVehicleParticlesPlayer : ReplayBasePlayer<ReplayTrafficVehicleParticle>
    {
        public override void Play(int index)
        {
            // Looked up on every call with the recorder's helper.
            var dust = ReplayTrafficVehicleParticlesRecorder.Dust(gameObject);
            if (dust == null || !RecordData.TryGet(index, out var data) || data == null) return;
            if (dust.gameObject.activeSelf != data.GoEnabled) dust.gameObject.SetActive(data.GoEnabled);
            // The modules are handles to the live system, so setting fields through these locals
            // changes the particles themselves.
            var emission = dust.emission;
            emission.enabled = data.EmissionEnabled;
            var main = dust.main;
            main.startLifetime = data.StartLifeTime;
        }

        protected override void DoDestroy()
        {
        }
    }
}
