/*
 * Writes the speed and enabled flag of a traffic pedestrian's Animator, as one ReplayAnimatorData,
 * whenever either differs from the pair last written. PedestrianAnimator is shared by
 * ShouldAddRecorder and Init, so both resolve the same animator.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records a traffic pedestrian's animator (its speed and whether it plays) whenever it changes.
    /// </summary>
    public class ReplayPedestrianAnimationRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.PEDESTRIAN_ANIMATION_RECORDER;

        private Animator animator;
        private ReplayAnimatorData data;

        /// <summary>
        /// The animator of the object's traffic pedestrian.
        /// </summary>
        public static Animator PedestrianAnimator(GameObject go)
        {
            // The graphics descriptor only gates the lookup: the animator returned is the first
            // one found anywhere under go, inactive objects included, not necessarily one under
            // the descriptor.
            return go.GetComponentInChildren<JALTALORTrafficPedestrianGraphicsDescriptor>(true) == null ? null : go.GetComponentInChildren<Animator>(true);
        }

        public override bool ShouldAddRecorder()
        {
            return PedestrianAnimator(gameObject) != null;
        }

        protected override void Init()
        {
            animator = PedestrianAnimator(gameObject);
        }

        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || !data.Equals(new ReplayAnimatorData(animator.speed, animator.enabled));
        }

        protected override void DoRecord()
        {
            data = new ReplayAnimatorData(animator.speed, animator.enabled);
            data.Write(Writer);
        }
    }
}
