using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the animation of an excavator's tracks; the tracks' animation is not in the tree (Tracks keeps only the tracks' speeds), so it has nothing to write back.
    /// </summary>
    public class ReplayExcavatorTracksAnimationPlayer : ReplayBasePlayer<ReplayMultipleAnimationFloatData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
