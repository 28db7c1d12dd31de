using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the number plates of a vehicle and its trailers; no component of the tree holds a number plate, so it has nothing to write back.
    /// </summary>
    public class ReplayMultiplePlatesPlayer : ReplayBasePlayer<ReplayMultipleIntData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
