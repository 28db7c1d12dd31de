// Stand-in for agx.SurfaceMaterial of the native physics library: keeps what is set (engine stand-in).
namespace agx
{
    public class SurfaceMaterial
    {
        private bool frictionEnabled;
        private float roughness, viscosity;

        public void setFrictionEnabled(bool enabled) { frictionEnabled = enabled; }

        public void setRoughness(float value) { roughness = value; }

        public void setViscosity(float value) { viscosity = value; }
    }
}
