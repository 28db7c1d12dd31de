/*
 * Places the object at the recorded world position and rotation.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Puts the object at its recorded pose.
    /// </summary>
    public class ReplayTransformPlayer : ReplayBasePlayer<ReplayTransformData>
    {
        public override void Play(int index)
        {
            if (!RecordData.TryGet(index, out var data) || data == null) return;
            // World-space position and Euler angles, matching what the transform data holds.
            transform.position = data.Position;
            transform.eulerAngles = data.Rotation;
        }

        protected override void DoDestroy()
        {
        }
    }
}
