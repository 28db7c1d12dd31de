using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the user vehicle's optional parts shown or hidden; no component of the tree lists a vehicle's optional game objects, so it has nothing to write back.
    /// </summary>
    public class ReplayUserVehicleOptionalGoPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
