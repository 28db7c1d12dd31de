/*
 * Writes the scenery cargo manager's SandUnloadedOnDumper and RocksUnloadedOnDumper as a two-float
 * record whenever the pair differs from the one last written.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the scenery cargo manager's tons of sand and of rocks unloaded on dumpers,
    /// whenever they change.
    /// </summary>
    public class ReplaySceneryCargoManagerRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.SCENERY_CARGO_MANAGER;

        private SceneryCargoManager cargo;
        private ReplayMultipleFloatData data;

        public override bool ShouldAddRecorder()
        {
            return GetComponentInChildren<SceneryCargoManager>(true) != null;
        }

        protected override void Init()
        {
            cargo = GetComponentInChildren<SceneryCargoManager>(true);
        }

        protected override void WriteDefaultData()
        {
            // This is the entry count of every record below: two floats, sand then rocks, in the
            // order DoRecord passes them.
            Writer.Write((short)2);
        }

        protected override bool HasToRecord()
        {
            // A fresh pair is built on each check and again in DoRecord, so the written values are
            // read anew in the recording frame.
            return FirstFrame || !data.Equals(new ReplayMultipleFloatData(cargo.SandUnloadedOnDumper, cargo.RocksUnloadedOnDumper));
        }

        protected override void DoRecord()
        {
            data = new ReplayMultipleFloatData(cargo.SandUnloadedOnDumper, cargo.RocksUnloadedOnDumper);
            data.Write(Writer);
        }
    }
}
