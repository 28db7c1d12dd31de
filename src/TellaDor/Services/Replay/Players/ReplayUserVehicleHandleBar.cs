/*
 * Turns a motorbike handlebar, found with the recorder's helper, to its recorded rotation.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Turns a motorbike's handlebar to its recorded rotation.
    /// </summary>
    public class ReplayUserVehicleHandleBar : ReplayBasePlayer<ReplayRotationData>
    {
        public override void Play(int index)
        {
            var handlebar = ReplayUserVehicleMotorBikeRecorder.Handlebar(gameObject);
            // Uses local rotation, so the handlebar turns relative to its parent, which the
            // transform player moves.
            if (handlebar != null && RecordData.TryGet(index, out var data) && data != null) handlebar.localRotation = data.Rotation;
        }

        protected override void DoDestroy()
        {
        }
    }
}
