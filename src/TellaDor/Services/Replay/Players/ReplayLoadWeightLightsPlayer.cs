/*
 * Replays a load weight system's lights. LoadDefaultData reads how many on/off values each frame
 * holds, and NewData sizes frames to match. Play looks up the lights with the recorder's own
 * helper, so value i always drives the same light the recorder read.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Switches a load weight system's lights as they were in the recording.
    /// </summary>
    public class ReplayLoadWeightLightsPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        /// <summary>
        /// Number of booleans per frame, read from the recording header.
        /// </summary>
        private int count;

        public override void LoadDefaultData(System.IO.BinaryReader reader)
        {
            count = reader.ReadInt16();
        }

        protected override ReplayMultipleBoolData NewData()
        {
            return new ReplayMultipleBoolData(count);
        }

        public override void Play(int index)
        {
            if (!RecordData.TryGet(index, out var data) || data == null) return;
            // Looked up on every call rather than cached.
            var lights = ReplayLoadWeightLightsRecorder.Lights(gameObject);
            // Runs up to the shorter of the light list and the recorded list. For example, with
            // three lights and two values, the third light is left as it is. SetActive is called
            // only when the state actually differs.
            for (int i = 0; i < lights.Length && i < data.Status.Count; i++)
                if (lights[i] != null && lights[i].activeSelf != data.Status[i]) lights[i].SetActive(data.Status[i]);
        }

        protected override void DoDestroy()
        {
        }
    }
}
