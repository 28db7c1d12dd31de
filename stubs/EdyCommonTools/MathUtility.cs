// Stand-in for the vehicle physics package's math helpers: the ones the project calls.
namespace EdyCommonTools
{
    public static class MathUtility
    {
        public static float FastAbs(float value) => value < 0f ? -value : value;
    }
}
