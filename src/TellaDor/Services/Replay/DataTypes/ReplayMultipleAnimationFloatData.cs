/*
 * Stores a fixed-length list of floats just like ReplayMultipleFloatData, but Interpolate returns
 * the earlier frame unchanged, so every element steps between frames instead of being lerped.
 */
using System.Collections.Generic;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayMultipleAnimationFloatData : ReplayMultipleFloatData
    {
        public ReplayMultipleAnimationFloatData()
        {
        }

        public ReplayMultipleAnimationFloatData(int count) : base(count)
        {
        }

        public ReplayMultipleAnimationFloatData(List<float> status) : base(status)
        {
        }

        public ReplayMultipleAnimationFloatData(params float[] values) : base(values)
        {
        }

        public override ReplayBaseData Interpolate(ReplayBaseData baseData, ReplayBaseData nextData, float time, int frameDistance)
        {
            return baseData;
        }
    }
}
