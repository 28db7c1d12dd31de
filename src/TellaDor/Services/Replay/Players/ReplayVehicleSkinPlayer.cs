using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the skin a vehicle wears; VehicleMeshDescriptor.Skin names the skins, but nothing holds the one a vehicle wears, so it has nothing to write back.
    /// </summary>
    public class ReplayVehicleSkinPlayer : ReplayBasePlayer<ReplayEnumData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
