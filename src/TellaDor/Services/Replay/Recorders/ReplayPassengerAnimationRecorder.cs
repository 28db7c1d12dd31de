/*
 * Writes the full path hash of the passenger animator's current state whenever it differs from the
 * hash last written. Init resolves the animator through PassengerAnimator, the same lookup
 * ShouldAddRecorder uses, so while the hierarchy is unchanged Init finds the animator that
 * ShouldAddRecorder saw.
 */
using TellaDor.Services.Passengers;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the state a passenger's animator is in whenever it changes.
    /// </summary>
    public class ReplayPassengerAnimationRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.PASSENGER_ANIMATION;

        private Animator animator;
        private ReplayPassengerAnimationData data;

        /// <summary>
        /// The animator of the object's passenger.
        /// </summary>
        public static Animator PassengerAnimator(GameObject go)
        {
            var passenger = go.GetComponentInChildren<PassengerAnimationController>(true);
            // The animator is searched from the controller's own object, which may itself hold it;
            // the result is null when the object has no controller.
            return passenger == null ? null : passenger.GetComponentInChildren<Animator>(true);
        }

        public override bool ShouldAddRecorder()
        {
            return PassengerAnimator(gameObject) != null;
        }

        protected override void Init()
        {
            animator = PassengerAnimator(gameObject);
        }

        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            // Only layer 0 is followed, so state changes on other layers produce no record.
            return FirstFrame || !data.Equals(new ReplayPassengerAnimationData(animator.GetCurrentAnimatorStateInfo(0).fullPathHash));
        }

        protected override void DoRecord()
        {
            data = new ReplayPassengerAnimationData(animator.GetCurrentAnimatorStateInfo(0).fullPathHash);
            data.Write(Writer);
        }
    }
}
