// Stand-in for agx.RangeReal of the native physics library: a lower-upper range (engine stand-in).
namespace agx
{
    public class RangeReal
    {
        private double lowerValue, upperValue;

        public RangeReal(double value) { lowerValue = -value; upperValue = value; }
        public RangeReal(double lower, double upper) { lowerValue = lower; upperValue = upper; }

        public double lower() => lowerValue;
        public double upper() => upperValue;
        public void setLower(double value) => lowerValue = value;
        public void setUpper(double value) => upperValue = value;
    }
}
