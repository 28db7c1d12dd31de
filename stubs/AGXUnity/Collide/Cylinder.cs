// Stand-in for AGXUnity.Collide.Cylinder: a cylinder shape of its radius, e.g. a wheel's (physics package stand-in).
namespace AGXUnity.Collide
{
    public sealed class Cylinder : Shape
    {
        public float Radius = 0.5f;

        protected override agxCollide.Shape CreateNative() => null;
    }
}
