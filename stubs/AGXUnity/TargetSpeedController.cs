// Stand-in for AGXUnity.TargetSpeedController: a joint motor's settings, kept as set (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class TargetSpeedController : ScriptComponent
    {
        private agx.TargetSpeedController native;

        public bool Enable { get; set; }
        public float Speed { get; set; }
        public bool LockAtZeroSpeed { get; set; }
        public RangeReal ForceRange { get; set; } = new RangeReal(float.NegativeInfinity, float.PositiveInfinity);

        public agx.TargetSpeedController Native => native ??= new agx.TargetSpeedController(this);
    }
}
