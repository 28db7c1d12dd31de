/*
 * Replays a pedestrian's animator speed and enabled flag for each frame, using the animator chosen
 * by the recorder's helper.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives a traffic pedestrian's animator its recorded speed and playing state.
    /// </summary>
    public class ReplayPedestrianAnimationPlayer : ReplayBasePlayer<ReplayAnimatorData>
    {
        private Animator animator;

        public override void InitPlayer()
        {
            // Found once here, so InitPlayer must run before Play; Play does nothing while this is
            // null.
            animator = ReplayPedestrianAnimationRecorder.PedestrianAnimator(gameObject);
        }

        public override void Play(int index)
        {
            if (animator == null || !RecordData.TryGet(index, out var data) || data == null) return;
            animator.speed = data.Velocity;
            // A disabled animator stops updating, so the pedestrian holds its pose until a later
            // frame enables it again.
            animator.enabled = data.IsPlaying;
        }

        protected override void DoDestroy()
        {
        }
    }
}
