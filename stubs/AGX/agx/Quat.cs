// Stand-in for agx.Quat of the native physics library (engine stand-in).
namespace agx
{
    public class Quat
    {
        public double x, y, z, w;

        public Quat(double x, double y, double z, double w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }
}
