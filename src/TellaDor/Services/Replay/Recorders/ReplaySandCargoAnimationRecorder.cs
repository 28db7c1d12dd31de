using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records how far the sand cargo's animation has played (the normalized time of its sand
    /// animator's state), whenever it changes.
    /// </summary>
    public class ReplaySandCargoAnimationRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.SAND_CARGO_RECORDER;

        private Animator animator;
        private ReplayAnimationFloatData data;

        /// <summary>
        /// The sand animator of the object's sand cargo.
        /// </summary>
        public static Animator SandAnimator(GameObject go)
        {
            var sand = go.GetComponentInChildren<SandCargoDescriptor>(true);
            return sand == null ? null : sand.SandAnimator;
        }

        public override bool ShouldAddRecorder()
        {
            return SandAnimator(gameObject) != null;
        }

        protected override void Init()
        {
            animator = SandAnimator(gameObject);
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || !data.Equals(new ReplayAnimationFloatData(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
        }

        protected override void DoRecord()
        {
            data = new ReplayAnimationFloatData(animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
            data.Write(Writer);
        }
    }
}
