using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the texture offsets of a vehicle's parts; no component of the tree keeps a texture offset, so it has nothing to write back.
    /// </summary>
    public class ReplayOffsetTexturePlayer : ReplayBasePlayer<ReplayMultipleFloatData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
