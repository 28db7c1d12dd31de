/*
 * Records an AGX forklift's two mast animators. ShouldAddRecorder accepts the object only when
 * both animators exist. Init caches the descriptor. WriteDefaultData writes the frame size, which
 * the player reads back. Each tick, HasToRecord compares a new snapshot of both normalized times
 * with the last one written, and DoRecord writes a snapshot only on the first frame or when a
 * value changed.
 */
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records an AGX forklift's mast: how far its mast and mast hydraulics animations stand (the
    /// normalized times that the lifter sets), whenever they change.
    /// </summary>
    public class ReplayAGXForkliftRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.AGX_FORKLIFT_RECORDER;

        private AGXForkliftDescriptor forklift;
        private ReplayMultipleAnimationFloatData data;

        /// <summary>
        /// Requires both animators, so Current can read them without null checks.
        /// </summary>
        public override bool ShouldAddRecorder()
        {
            var mast = GetComponentInChildren<AGXForkliftDescriptor>(true);
            return mast != null && mast.MastAnimatorController != null && mast.MastHydraulicsAnimatorController != null;
        }

        protected override void Init()
        {
            forklift = GetComponentInChildren<AGXForkliftDescriptor>(true);
        }

        /// <summary>
        /// Snapshot of layer 0's normalized time: the mast first, then the hydraulics. The player
        /// depends on this order.
        /// </summary>
        private ReplayMultipleAnimationFloatData Current()
        {
            return new ReplayMultipleAnimationFloatData(forklift.MastAnimatorController.GetCurrentAnimatorStateInfo(0).normalizedTime,
                forklift.MastHydraulicsAnimatorController.GetCurrentAnimatorStateInfo(0).normalizedTime);
        }

        protected override void WriteDefaultData()
        {
            // Frame size header; it must equal the number of values Current writes, which is 2.
            Writer.Write((short)2);
        }

        protected override bool HasToRecord()
        {
            // On the first frame data is still null; FirstFrame short-circuits the check before
            // Equals is reached.
            return FirstFrame || !data.Equals(Current());
        }

        protected override void DoRecord()
        {
            // Stored so that the next HasToRecord compares against what was written.
            data = Current();
            data.Write(Writer);
        }
    }
}
