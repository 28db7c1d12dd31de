// Stand-in for agxCollide.Geometry of the native physics library: a named geometry on a body, sensor or not (engine stand-in).
namespace agxCollide
{
    public class Geometry
    {
        private readonly string name;
        private readonly agx.RigidBody rigidBody;
        private bool sensor;

        public Geometry(string name, agx.RigidBody rigidBody) { this.name = name; this.rigidBody = rigidBody; }

        public agx.RigidBody getRigidBody() => rigidBody;

        public string getName() => name;

        public bool isSensor() => sensor;

        public void setSensor(bool flag) { sensor = flag; }
    }
}
