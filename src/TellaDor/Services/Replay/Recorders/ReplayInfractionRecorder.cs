/*
 * Records each infraction the service reports on the replay services object. Infractions are
 * queued as they arrive, and one is written per recording tick, in arrival order. Nothing is
 * recorded while the queue is empty, including on the first frame.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the exercise's infractions on the replay services object, each on the frame it
    /// happened (one a frame).
    /// </summary>
    public class ReplayInfractionRecorder : ReplayBaseRecorder
    {
        [Inject] private IInfractionService infractionService;

        public override RecorderID ID => RecorderID.INFRACTION;

        /// <summary>
        /// Filled by the subscription and drained one entry per recording tick.
        /// </summary>
        private readonly Queue<ReplayInfractionData> pending = new Queue<ReplayInfractionData>();

        public override bool ShouldAddRecorder()
        {
            return GetComponent<ReplayServicesDescriptor>() != null;
        }

        protected override void Init()
        {
            infractionService.SubscribeAnyInfraction(OnInfraction);
        }

        private void OnInfraction(InfractionEventData infraction)
        {
            // Converted at arrival, so later changes to the event data do not affect what is
            // written.
            pending.Enqueue(new ReplayInfractionData(infraction));
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            // Records only while infractions are waiting; for example, three in one frame are
            // written on the next three recording ticks.
            return pending.Count > 0;
        }

        protected override void DoRecord()
        {
            pending.Dequeue().Write(Writer);
        }
    }
}
