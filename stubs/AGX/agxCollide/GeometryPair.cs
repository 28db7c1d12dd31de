// Stand-in for agxCollide.GeometryPair of the native physics library (engine stand-in).
namespace agxCollide
{
    public class GeometryPair
    {
        public Geometry first;
        public Geometry second;

        public GeometryPair(Geometry first, Geometry second) { this.first = first; this.second = second; }

        public bool contains(Geometry geometry) => geometry != null && (first == geometry || second == geometry);
    }
}
