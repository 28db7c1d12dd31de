using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives the user vehicle's wiper animator its recorded speed and wiping state.
    /// </summary>
    public class ReplayUserVehicleWipersPlayer : ReplayBasePlayer<ReplayAnimatorData>
    {
        public override void Play(int index)
        {
            var animator = ReplayUserVehicleWipersRecorder.WiperAnimator(gameObject);
            if (animator == null || !RecordData.TryGet(index, out var data) || data == null) return;
            animator.speed = data.Velocity;
            animator.SetBool(ReplayUserVehicleWipersRecorder.Animate, data.IsPlaying);
        }

        protected override void DoDestroy()
        {
        }
    }
}
