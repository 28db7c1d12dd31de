using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back a traffic cyclist's animation; the traffic of the tree has no cyclist, so it has nothing to write back.
    /// </summary>
    public class ReplayCyclistAnimationPlayer : ReplayBasePlayer<ReplayAnimatorData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
