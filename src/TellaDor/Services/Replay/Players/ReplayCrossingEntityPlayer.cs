using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives a crossing entity's animator its recorded speed and playing state; the entity's own movement is stopped, its pose is played back.
    /// </summary>
    public class ReplayCrossingEntityPlayer : ReplayBasePlayer<ReplayAnimatorData>
    {
        private Animator animator;

        public override void InitPlayer()
        {
            var entity = GetComponentInChildren<CrossingEntityMovement>(true);
            if (entity == null) return;
            entity.enabled = false;
            animator = entity.GetComponentInChildren<Animator>(true);
        }

        public override void Play(int index)
        {
            if (animator == null || !RecordData.TryGet(index, out var data) || data == null) return;
            animator.speed = data.Velocity;
            animator.enabled = data.IsPlaying;
        }

        protected override void DoDestroy()
        {
        }
    }
}
