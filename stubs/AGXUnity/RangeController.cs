// Stand-in for AGXUnity.RangeController: a joint's limits, kept as set (physics package stand-in).
namespace AGXUnity
{
    public class RangeController : ScriptComponent
    {
        public RangeReal Range { get; set; } = new RangeReal(0f, 1f);
    }
}
