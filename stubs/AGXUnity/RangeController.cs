// Stand-in for AGXUnity.RangeController: a joint's limits, kept as set (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class RangeController : ScriptComponent
    {
        public bool Enable { get; set; } = true;
        public RangeReal Range { get; set; } = new RangeReal(0f, 1f);
    }
}
