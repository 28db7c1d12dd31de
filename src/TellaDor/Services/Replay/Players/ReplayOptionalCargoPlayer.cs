using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back a vehicle's optional cargo shown or hidden; no component of the tree marks an optional cargo, so it has nothing to write back.
    /// </summary>
    public class ReplayOptionalCargoPlayer : ReplayBasePlayer<ReplayBoolData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
