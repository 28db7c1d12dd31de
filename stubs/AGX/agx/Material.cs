// Stand-in for agx.Material of the native physics library: keeps what is set (engine stand-in).
namespace agx
{
    public class Material
    {
        public enum FrictionType { DEFAULT, DIRECT }

        private readonly SurfaceMaterial surfaceMaterial = new SurfaceMaterial();
        private FrictionType frictionType;

        public SurfaceMaterial getSurfaceMaterial() => surfaceMaterial;

        public void setFrictionType(FrictionType type) { frictionType = type; }
    }
}
