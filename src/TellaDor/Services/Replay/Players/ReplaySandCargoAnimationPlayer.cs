/*
 * Moves the sand cargo animation to its recorded point within the current state.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Shows the sand cargo's animation at its recorded point.
    /// </summary>
    public class ReplaySandCargoAnimationPlayer : ReplayBasePlayer<ReplayAnimationFloatData>
    {
        public override void Play(int index)
        {
            // Looked up on every call with the recorder's helper, so the same animator is used.
            var animator = ReplaySandCargoAnimationRecorder.SandAnimator(gameObject);
            if (animator == null || !RecordData.TryGet(index, out var data) || data == null) return;
            // Keeps the current state on layer 0 and sets only its normalized time; for example, a
            // value of 1 shows the end of the state.
            animator.Play(animator.GetCurrentAnimatorStateInfo(0).shortNameHash, 0, data.Value);
        }

        protected override void DoDestroy()
        {
        }
    }
}
