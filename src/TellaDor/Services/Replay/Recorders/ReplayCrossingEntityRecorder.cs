/*
 * Records the animator under a crossing entity's movement component: its speed and whether it is
 * enabled. It writes on the first frame and whenever either value differs from the last one
 * written.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the animator of an entity crossing the road (its speed and whether it plays) whenever it changes.
    /// </summary>
    public class ReplayCrossingEntityRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.CROSSING_ENTITY_RECORDER;

        private Animator animator;
        private ReplayAnimatorData data;

        /// <summary>
        /// Added only when a CrossingEntityMovement with an animator under it exists, so Init's
        /// chained lookup cannot fail.
        /// </summary>
        public override bool ShouldAddRecorder()
        {
            var entity = GetComponentInChildren<CrossingEntityMovement>(true);
            return entity != null && entity.GetComponentInChildren<Animator>(true) != null;
        }

        protected override void Init()
        {
            // Repeats the lookup from ShouldAddRecorder, so the animator is the one that was
            // checked.
            animator = GetComponentInChildren<CrossingEntityMovement>(true).GetComponentInChildren<Animator>(true);
        }

        /// <summary>
        /// Writes no header; the frame size is fixed.
        /// </summary>
        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            // FirstFrame short-circuits while data is still null; after that, a new snapshot is
            // compared with the last one written.
            return FirstFrame || !data.Equals(new ReplayAnimatorData(animator.speed, animator.enabled));
        }

        protected override void DoRecord()
        {
            data = new ReplayAnimatorData(animator.speed, animator.enabled);
            data.Write(Writer);
        }
    }
}
