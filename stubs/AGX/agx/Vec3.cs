// Stand-in for agx.Vec3 of the native physics library (engine stand-in).
namespace agx
{
    public class Vec3
    {
        public double x, y, z;

        public Vec3() { }

        public Vec3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        public void set(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

        public double length() => System.Math.Sqrt(x * x + y * y + z * z);
    }
}
