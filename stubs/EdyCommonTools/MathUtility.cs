// Stand-in for the vehicle physics package's common tools MathUtility: the absolute value the controllers use.
namespace EdyCommonTools
{
    public static class MathUtility
    {
        public static float FastAbs(float value) => value < 0f ? -value : value;
    }
}
