/*
 * Records security and efficiency points on the replay services object. Init captures the starting
 * points and subscribes to point changes. Each change replaces the pending snapshot and raises a
 * flag, and the next recording tick writes the snapshot and clears the flag.
 */
using TellaDor.Services.Infraction;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the exercise's security and efficiency points on the replay services object: the
    /// points at the start, then each time an infraction takes some.
    /// </summary>
    public class ReplayInfractionPointsRecorder : ReplayBaseRecorder
    {
        [Inject] private IInfractionService infractionService;

        public override RecorderID ID => RecorderID.INFRACTION_POINTS;

        private ReplayInfractionPointsData data;
        /// <summary>
        /// Set by the callback and cleared once written.
        /// </summary>
        private bool changed;

        public override bool ShouldAddRecorder()
        {
            return GetComponent<ReplayServicesDescriptor>() != null;
        }

        protected override void Init()
        {
            // Starting points, so the first frame records something even before any change.
            data = new ReplayInfractionPointsData(infractionService.SecurityCurrentPoints, infractionService.EfficiencyCurrentPoints);
            infractionService.SubscribeInfractionPoints(OnInfractionPoints);
        }

        /// <summary>
        /// If several changes arrive before one recording tick, only the last points are written.
        /// </summary>
        private void OnInfractionPoints(InfractionPointsData points)
        {
            data = new ReplayInfractionPointsData(points);
            changed = true;
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || changed;
        }

        protected override void DoRecord()
        {
            // The flag is cleared before writing; a callback raised after this point is recorded
            // on a later tick.
            changed = false;
            data.Write(Writer);
        }
    }
}
