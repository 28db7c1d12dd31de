// Stand-in for agxCollide.GeometryContact of the native physics library: two geometries in contact and their
// relative velocity (engine stand-in).
namespace agxCollide
{
    public class GeometryContact
    {
        private readonly GeometryPair pair;
        private readonly agx.Vec3 relativeVelocity;

        public GeometryContact(Geometry first, Geometry second, agx.Vec3 relativeVelocity)
        {
            pair = new GeometryPair(first, second);
            this.relativeVelocity = relativeVelocity;
        }

        public Geometry geometry(uint index) => index == 0 ? pair.first : pair.second;

        public agx.RigidBody rigidBody(uint index) => geometry(index)?.getRigidBody();

        public agx.Vec3 calculateRelativeVelocity() => relativeVelocity;

        public GeometryPair getGeometryPair() => pair;
    }
}
