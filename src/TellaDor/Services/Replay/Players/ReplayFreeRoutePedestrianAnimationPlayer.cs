using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the animation of a pedestrian walking a free route; the free routes (FreeRouteController and its characters) are not in the tree, so it has nothing to write back.
    /// </summary>
    public class ReplayFreeRoutePedestrianAnimationPlayer : ReplayBasePlayer<ReplayAnimatorData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
