// Stand-in for agx.agxSWIG of the native physics library: its unit helpers and constants (engine stand-in).
namespace agx
{
    public static class agxSWIG
    {
        public const double GRAVITY_ACCELERATION = 9.80665;

        public static double degreesToRadians(double degrees) => degrees * System.Math.PI / 180.0;

        public static double radiansToDegrees(double radians) => radians * 180.0 / System.Math.PI;
    }
}
