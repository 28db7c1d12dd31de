using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the training manager's circuit lines; CircuitLineController is an empty class in the tree (the route creator is not), so it has nothing to write back.
    /// </summary>
    public class ReplayCircuitLinePlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
