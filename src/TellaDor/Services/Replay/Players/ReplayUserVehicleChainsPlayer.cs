using TellaDor.Services.Replay.DataTypes;
using VehicleDynamics;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Shows or hides the user vehicle's snow chains as they were in the recording.
    /// </summary>
    public class ReplayUserVehicleChainsPlayer : ReplayBasePlayer<ReplayBoolData>
    {
        public override void Play(int index)
        {
            var chains = GetComponentInChildren<Chains>(true);
            if (chains == null || !RecordData.TryGet(index, out var data) || data == null) return;
            if (chains.gameObject.activeSelf != data.Status) chains.gameObject.SetActive(data.Status);
        }

        protected override void DoDestroy()
        {
        }
    }
}
