using TellaDor.Services.Infraction;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives the infraction service the recorded infractions, in the order they happened, once
    /// the replay is loaded: the replay's infraction list holds them all from the start.
    /// </summary>
    public class ReplayInfractionPlayer : ReplayBasePlayer<ReplayInfractionData>
    {
        [Inject] private InfractionService infractionService;

        protected override void FinishTimeline(int lastIndex)
        {
            RecordData.FinishTimelineEvents(lastIndex, null);
        }

        public override void FinishInitialization()
        {
            foreach (var infraction in RecordData.GetEventsList())
            {
                infractionService.AddInfraction(new InfractionEventData(infraction.Id, infraction.Category, infraction.Count,
                    infraction.LocutionKey, infraction.Time, infraction.Points));
            }
        }

        protected override void DoDestroy()
        {
        }
    }
}
