using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back a passenger's type (common or handicapped); no component keeps a passenger's type once the passenger factory has made it, so it has nothing to write back.
    /// </summary>
    public class ReplayPassengerTypePlayer : ReplayBasePlayer<ReplayEnumData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
