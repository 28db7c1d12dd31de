/*
 * Applies recorded environment frames by comparing each one with the last frame applied and
 * sending only the settings that differ to the environment service. The first frame played sends
 * every setting because nothing has been applied yet. A frame equal to the last one does nothing,
 * so replaying the same index each tick causes no repeated service calls.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Sets the environment to the recorded one whenever it changes.
    /// </summary>
    public class ReplayEnvironmentPlayer : ReplayBasePlayer<ReplayEnvironmentData>
    {
        [Inject] private IEnvironmentService environmentService;

        /// <summary>
        /// Last frame applied, used as the baseline for comparison; null until the first successful
        /// Play.
        /// </summary>
        private ReplayEnvironmentData played;

        public override void Play(int index)
        {
            if (!RecordData.TryGet(index, out var data) || data == null) return;
            // Stops early when the whole frame matches the one already applied.
            if (played != null && data.Equals(played)) return;
            // Each setting is sent only when there is no baseline or the value differs, so a
            // change of daytime alone results in one SetModifier call.
            if (played == null || played.Daytime != data.Daytime) environmentService.SetModifier(data.Daytime);
            if (played == null || played.Weather != data.Weather) environmentService.SetModifier(data.Weather);
            if (played == null || played.Intensity != data.Intensity) environmentService.SetIntensity(data.Intensity);
            if (played == null || played.IntensityWind != data.IntensityWind) environmentService.SetWindIntensity(data.IntensityWind);
            if (played == null || played.DirectionWind != data.DirectionWind) environmentService.SetWindDirection(data.DirectionWind);
            // A modifier event is sent when it is new or its on/off value changed. Events that
            // were in the previous frame but are missing from this one are not switched off here.
            foreach (var modifier in data.CurrentModifierEventsState)
            {
                if (played == null || !played.CurrentModifierEventsState.TryGetValue(modifier.Key, out bool on) || on != modifier.Value)
                    environmentService.SetModifier(modifier.Key, modifier.Value);
            }
            // Stored only after everything is applied, so the next call compares against this
            // frame.
            played = data;
        }

        protected override void DoDestroy()
        {
        }
    }
}
