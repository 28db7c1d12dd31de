// Stand-in for AGXUnity.Utils.Math (physics package stand-in).
namespace AGXUnity.Utils
{
    public static class Math
    {
        public static float ClampAbove(float value, float minimum) => value > minimum ? value : minimum;
    }
}
