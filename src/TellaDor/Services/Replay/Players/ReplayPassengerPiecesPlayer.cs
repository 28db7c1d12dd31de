using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Would play back the pieces a passenger is made of; PassengerDescriptor is empty: no component lists a passenger's pieces, so it has nothing to write back.
    /// </summary>
    public class ReplayPassengerPiecesPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        protected override void DoDestroy()
        {
        }
    }
}
