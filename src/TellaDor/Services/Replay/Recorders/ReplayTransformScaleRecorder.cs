/*
 * Writes the object's scale as ReplayTransformScaleData whenever it differs from the scale last
 * written.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the object's scale whenever it changes.
    /// </summary>
    public class ReplayTransformScaleRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.TRANSFORM_SCALE_RECORDER;

        private ReplayTransformScaleData data;

        protected override void Init()
        {
            // Unlike the other recorders here, data is set in Init, so it already holds a value
            // before the first DoRecord.
            data = new ReplayTransformScaleData(transform);
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || !data.Equals(new ReplayTransformScaleData(transform));
        }

        protected override void DoRecord()
        {
            data = new ReplayTransformScaleData(transform);
            data.Write(Writer);
        }
    }
}
