/*
 * Replays a single float like ReplayFloatData but without blending: Interpolate hands back the
 * earlier frame's record, so the value steps from frame to frame.
 */
namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayAnimationFloatData : ReplayFloatData
    {
        public ReplayAnimationFloatData()
        {
        }

        public ReplayAnimationFloatData(float value) : base(value)
        {
            Value = value;
        }

        public override ReplayBaseData Interpolate(ReplayBaseData baseData, ReplayBaseData nextData, float time, int frameDistance)
        {
            return baseData;
        }
    }
}
