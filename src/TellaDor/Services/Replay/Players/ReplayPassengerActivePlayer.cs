using TellaDor.Services.Passengers;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Activates or deactivates the passenger under the object as it was in the recording.
    /// </summary>
    public class ReplayPassengerActivePlayer : ReplayBasePlayer<ReplayBoolData>
    {
        public override void Play(int index)
        {
            var passenger = GetComponentInChildren<Passenger>(true);
            if (passenger == null || !RecordData.TryGet(index, out var data) || data == null) return;
            if (passenger.gameObject.activeSelf != data.Status) passenger.gameObject.SetActive(data.Status);
        }

        protected override void DoDestroy()
        {
        }
    }
}
