/*
 * Writes a pose record on the first frame and on each later frame where ReplayUtils reports that
 * the transform moved, with no setup and no default data.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the object's pose (world position and rotation) whenever it moves.
    /// </summary>
    public class ReplayTransformRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.TRANSFORM_RECORDER;

        protected override void Init()
        {
        }

        protected override void WriteDefaultData()
        {
        }

        protected override bool HasToRecord()
        {
            // The FirstFrame term gives an object that never moves its one starting pose.
            return ReplayUtils.HasMoved(transform) || FirstFrame;
        }

        protected override void DoRecord()
        {
            new ReplayTransformData(transform).Write(Writer);
        }
    }
}
