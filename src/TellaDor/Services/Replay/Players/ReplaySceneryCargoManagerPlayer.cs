/*
 * Replays two recorded floats into the scenery cargo manager found under the object.
 * LoadDefaultData reads the frame size and NewData builds frames of that size.
 */
using System.IO;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives the scenery cargo manager its recorded tons of sand and of rocks unloaded on dumpers.
    /// </summary>
    public class ReplaySceneryCargoManagerPlayer : ReplayBasePlayer<ReplayMultipleFloatData>
    {
        /// <summary>
        /// Floats per frame, read from the recording header.
        /// </summary>
        private int count;

        public override void LoadDefaultData(BinaryReader reader)
        {
            count = reader.ReadInt16();
        }

        protected override ReplayMultipleFloatData NewData()
        {
            return new ReplayMultipleFloatData(count);
        }

        public override void Play(int index)
        {
            var cargo = GetComponentInChildren<SceneryCargoManager>(true);
            // Frames with fewer than two values are skipped, because both indexes below are read.
            if (cargo == null || !RecordData.TryGet(index, out var data) || data == null || data.Status.Count < 2) return;
            // Entry 0 is sand tons and entry 1 is rock tons.
            cargo.SandUnloadedOnDumper = data.Status[0];
            cargo.RocksUnloadedOnDumper = data.Status[1];
        }

        protected override void DoDestroy()
        {
        }
    }
}
