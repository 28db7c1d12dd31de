using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the user vehicle's wipers (the wiper animator's speed and whether it wipes, as the wiper manager sets them) whenever they change.
    /// </summary>
    public class ReplayUserVehicleWipersRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.USER_VEHICLE_WIPERS_RECORDER;

        /// <summary>
        /// The animator bool that the wiper manager sets while the wipers wipe.
        /// </summary>
        public const string Animate = "Animate";

        private Animator animator;
        private ReplayAnimatorData data;

        /// <summary>
        /// The wipers' animator of the object's wiper descriptor.
        /// </summary>
        public static Animator WiperAnimator(GameObject go)
        {
            var wipers = go.GetComponentInChildren<WiperDescriptor>(true);
            return wipers == null ? null : wipers.WiperAnimator;
        }

        public override bool ShouldAddRecorder()
        {
            return WiperAnimator(gameObject) != null;
        }

        protected override void Init()
        {
            animator = WiperAnimator(gameObject);
        }

        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || !data.Equals(new ReplayAnimatorData(animator.speed, animator.GetBool(Animate)));
        }

        protected override void DoRecord()
        {
            data = new ReplayAnimatorData(animator.speed, animator.GetBool(Animate));
            data.Write(Writer);
        }
    }
}
