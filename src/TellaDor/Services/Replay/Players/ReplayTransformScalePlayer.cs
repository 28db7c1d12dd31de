/*
 * Sets the object's local scale to the recorded one for the frame.
 */
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Gives the object its recorded scale.
    /// </summary>
    public class ReplayTransformScalePlayer : ReplayBasePlayer<ReplayTransformScaleData>
    {
        public override void Play(int index)
        {
            if (RecordData.TryGet(index, out var data) && data != null) transform.localScale = data.Scale;
        }

        protected override void DoDestroy()
        {
        }
    }
}
