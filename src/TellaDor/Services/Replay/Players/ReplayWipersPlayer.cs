using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives a wiper manager its recorded speed and playing state.
    /// </summary>
    public class ReplayWipersPlayer : ReplayBasePlayer<ReplayAnimatorData>
    {
        public override void Play(int index)
        {
            var wipers = GetComponentInChildren<WiperManager>(true);
            if (wipers == null || !RecordData.TryGet(index, out var data) || data == null) return;
            wipers._speed = data.Velocity;
            wipers.play = data.IsPlaying;
        }

        protected override void DoDestroy()
        {
        }
    }
}
