using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the user vehicle's windshield glass (broken, mud, rain, wiper traces); VehicleGlassSync, which would hold the windshield component's state, holds only its network struct, so it has nothing to write back.
    /// </summary>
    public class ReplayUserVehicleGlassPlayer : ReplayBasePlayer<ReplayUserVehicleGlassData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
