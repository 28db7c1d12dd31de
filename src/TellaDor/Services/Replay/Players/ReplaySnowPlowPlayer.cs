/*
 * Replays the on/off state of a snow plough's cleaners. LoadDefaultData reads the frame size and
 * NewData builds frames of that size. Play looks up the cleaners with the recorder's helper, so
 * value i drives the cleaner the recorder read at index i.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts a snow plough's blade cleaners out or in as they were in the recording.
    /// </summary>
    public class ReplaySnowPlowPlayer : ReplayBasePlayer<ReplayMultipleBoolData>
    {
        /// <summary>
        /// Booleans per frame, read from the recording header.
        /// </summary>
        private int count;

        public override void LoadDefaultData(BinaryReader reader)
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
            // Looked up again on every call.
            var cleaners = ReplaySnowPlowRecorder.Cleaners(gameObject);
            // Runs up to the shorter list, and calls SetActive only when the state differs; for
            // example, with four cleaners and three values, the fourth is untouched.
            for (int i = 0; i < cleaners.Length && i < data.Status.Count; i++)
                if (cleaners[i] != null && cleaners[i].activeSelf != data.Status[i]) cleaners[i].SetActive(data.Status[i]);
        }

        protected override void DoDestroy()
        {
        }
    }
}
