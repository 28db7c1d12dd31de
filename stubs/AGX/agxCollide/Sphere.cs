// Stand-in for agxCollide.Sphere of the native physics library: keeps its radius (engine stand-in).
namespace agxCollide
{
    public class Sphere : Shape
    {
        private double radius;

        public Sphere(double radius) { this.radius = radius; }

        public void setRadius(double radius) { this.radius = radius; }
    }
}
