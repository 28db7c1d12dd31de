// Stand-in for agx.RangeController of the native physics library: a joint's range (engine stand-in).
namespace agx
{
    public class RangeController
    {
        private readonly RangeReal range = new RangeReal(0.0, 1.0);

        public RangeReal getRange() => range;
    }
}
