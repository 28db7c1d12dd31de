/*
 * Replays an AGX forklift's mast. LoadDefaultData reads how many floats each recorded frame holds,
 * and NewData builds frames of that size. Play jumps the mast animator and the mast hydraulics
 * animator to their recorded normalized times. Entry 0 drives the mast and entry 1 drives the
 * hydraulics, the same order in which ReplayAGXForkliftRecorder builds its data.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Shows an AGX forklift's mast and mast hydraulics animations at their recorded points.
    /// </summary>
    public class ReplayAGXForkliftPlayer : ReplayBasePlayer<ReplayMultipleAnimationFloatData>
    {
        /// <summary>
        /// Frame size read from the header; the recorder always writes 2 here.
        /// </summary>
        private int count;

        public override void LoadDefaultData(BinaryReader reader)
        {
            count = reader.ReadInt16();
        }

        protected override ReplayMultipleAnimationFloatData NewData()
        {
            return new ReplayMultipleAnimationFloatData(count);
        }

        public override void Play(int index)
        {
            var forklift = GetComponentInChildren<AGXForkliftDescriptor>(true);
            // The forklift descriptor is looked up again on every call. Frames with fewer than two
            // entries are skipped, because both indexes below are read.
            if (forklift == null || !RecordData.TryGet(index, out var data) || data == null || data.Status.Count < 2) return;
            Show(forklift.MastAnimatorController, data.Status[0]);
            Show(forklift.MastHydraulicsAnimatorController, data.Status[1]);
        }

        private static void Show(Animator animator, float normalizedTime)
        {
            // Replays the animator's current state on layer 0 at the given normalized time, so the
            // state is left unchanged and only the point within it moves. For example, 0.5 shows
            // the state halfway through.
            if (animator != null) animator.Play(animator.GetCurrentAnimatorStateInfo(0).shortNameHash, 0, normalizedTime);
        }

        protected override void DoDestroy()
        {
        }
    }
}
