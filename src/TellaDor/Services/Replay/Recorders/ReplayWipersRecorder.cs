/*
 * Writes the WiperManager's _speed and play flag as one ReplayAnimatorData, the same record type
 * the pedestrian recorder uses for an Animator, whenever the pair differs from the one last
 * written. The manager is resolved once in Init with the same lookup ShouldAddRecorder makes.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records a wiper manager's wiping (its speed and whether it plays) whenever it changes.
    /// </summary>
    public class ReplayWipersRecorder : ReplayBaseRecorder
    {
        public override RecorderID ID => RecorderID.WIPERS_RECORDER;

        private WiperManager wipers;
        private ReplayAnimatorData data;

        public override bool ShouldAddRecorder()
        {
            return GetComponentInChildren<WiperManager>(true) != null;
        }

        protected override void Init()
        {
            wipers = GetComponentInChildren<WiperManager>(true);
        }

        protected override void WriteDefaultData()
        {
            
        }

        protected override bool HasToRecord()
        {
            return FirstFrame || !data.Equals(new ReplayAnimatorData(wipers._speed, wipers.play));
        }

        protected override void DoRecord()
        {
            data = new ReplayAnimatorData(wipers._speed, wipers.play);
            data.Write(Writer);
        }
    }
}
