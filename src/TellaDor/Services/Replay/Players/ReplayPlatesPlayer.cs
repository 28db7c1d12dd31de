using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back a vehicle's number plate; no component of the tree holds a number plate, so it has nothing to write back.
    /// </summary>
    public class ReplayPlatesPlayer : ReplayBasePlayer<ReplayIntData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
