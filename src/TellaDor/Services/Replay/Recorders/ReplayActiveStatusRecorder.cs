/*
 * Records whether the object is active: on the first frame, then on each change.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records whether the object is active, when that changes.
    /// </summary>
    public class ReplayActiveStatusRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.ACTIVE_RECORDER;

        private bool active;

        protected override void Init()
        {
            // Starting value, so a change before the first record is not counted twice.
            active = gameObject.activeSelf;
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            // Compares with the last state written. For example, active, then inactive, then
            // inactive again produces two records.
            return FirstFrame || active != gameObject.activeSelf;
        }

        protected override void DoRecord()
        {
            active = gameObject.activeSelf;
            new ReplayBoolData(active).Write(Writer);
        }
    }
}
