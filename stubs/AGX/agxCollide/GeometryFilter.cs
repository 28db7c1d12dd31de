// Stand-in for agxCollide.GeometryFilter of the native physics library: only pairs holding the geometry pass (engine stand-in).
namespace agxCollide
{
    public class GeometryFilter : agxSDK.ExecuteFilter
    {
        private readonly Geometry geometry;

        public GeometryFilter(Geometry geometry) { this.geometry = geometry; }

        internal override bool Match(Geometry first, Geometry second) => first == geometry || second == geometry;
    }
}
