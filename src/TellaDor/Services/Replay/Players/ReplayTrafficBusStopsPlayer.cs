using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the traffic's bus stops; the traffic of the tree has no bus stops, so it has nothing to write back.
    /// </summary>
    public class ReplayTrafficBusStopsPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
