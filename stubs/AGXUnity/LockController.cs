// Stand-in for AGXUnity.LockController: a joint lock's settings, kept as set (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class LockController : ScriptComponent
    {
        private agx.LockController native;

        public bool Enable { get; set; }
        public float Position { get; set; }
        public RangeReal ForceRange { get; set; } = new RangeReal(float.NegativeInfinity, float.PositiveInfinity);

        public agx.LockController Native => native ??= new agx.LockController();
    }
}
