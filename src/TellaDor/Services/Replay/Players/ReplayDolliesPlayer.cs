using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back a trailer's dollies; the tree has no dolly, so it has nothing to write back.
    /// </summary>
    public class ReplayDolliesPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
