/*
 * Replays recorded security and efficiency points by passing them to the infraction service, which
 * informs its points listeners. A frame equal to the last one passed is ignored, so listeners are
 * not told the same points again when the same data is played repeatedly.
 */
using TellaDor.Services.Infraction;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Tells the infraction service's points listeners the recorded points as the replay reaches
    /// them.
    /// </summary>
    public class ReplayInfractionPointsPlayer : ReplayBasePlayer<ReplayInfractionPointsData>
    {
        /// <summary>
        /// The concrete service is injected here, whereas the recorder uses the interface.
        /// </summary>
        [Inject] private InfractionService infractionService;

        /// <summary>
        /// Last frame sent to the service; null before the first one.
        /// </summary>
        private ReplayInfractionPointsData played;

        public override void Play(int index)
        {
            if (!RecordData.TryGet(index, out var data) || data == null || (played != null && data.Equals(played))) return;
            played = data;
            // Sends the recorded pair as new points data: security first, then efficiency.
            infractionService.SetInfractionPoints(new InfractionPointsData(data.CurrentSecurityPoints, data.CurrentEfficiencyPoints));
        }

        protected override void DoDestroy()
        {
        }
    }
}
