// Stand-in for AGXUnity.RangeReal: a min-max range (physics package stand-in).
namespace AGXUnity
{
    public struct RangeReal
    {
        public float Min;
        public float Max;

        public RangeReal(float min, float max) { Min = min; Max = max; }

        public RangeReal(float value) { Min = -value; Max = value; }
    }
}
