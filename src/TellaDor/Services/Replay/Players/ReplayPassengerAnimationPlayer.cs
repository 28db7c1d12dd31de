/*
 * Replays a passenger's animation by entering the recorded animator state only when the recorded
 * state hash changes. Within a state, the animator is left to run on its own.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a passenger's animator in its recorded state.
    /// </summary>
    public class ReplayPassengerAnimationPlayer : ReplayBasePlayer<ReplayPassengerAnimationData>
    {
        private Animator animator;
        /// <summary>
        /// Hash of the state last entered; starts at 0.
        /// </summary>
        private int played;

        public override void InitPlayer()
        {
            // Uses the recorder's own lookup, so the same animator is driven as was recorded.
            animator = ReplayPassengerAnimationRecorder.PassengerAnimator(gameObject);
        }

        public override void Play(int index)
        {
            // Returns when there is no animator or no frame, or when the frame's state is the one
            // already entered.
            if (animator == null || !RecordData.TryGet(index, out var data) || data == null || data.fullPathHash == played) return;
            played = data.fullPathHash;
            // Starts the recorded state on layer 0 at the recorded time value.
            animator.Play(data.fullPathHash, 0, data.fixedTime);
        }

        protected override void DoDestroy()
        {
        }
    }
}
