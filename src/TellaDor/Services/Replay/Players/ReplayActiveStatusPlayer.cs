using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Activates or deactivates the object as it was in the recording.
    /// </summary>
    public class ReplayActiveStatusPlayer : ReplayBasePlayer<ReplayBoolData>
    {
        public override void Play(int index)
        {
            if (RecordData.TryGet(index, out var data) && data != null && gameObject.activeSelf != data.Status)
                gameObject.SetActive(data.Status);
        }

        protected override void DoDestroy()
        {
        }
    }
}
