// Stand-in for agx.RigidBody of the native physics library: a named body with an id and its motion kind (engine stand-in).
namespace agx
{
    public class RigidBody
    {
        public enum MotionControl { STATIC, KINEMATICS, DYNAMICS }

        private readonly string name;
        private readonly Uuid uuid = new UuidGenerator().generate();

        public RigidBody(string name) { this.name = name; }

        public Uuid getUuid() => uuid;

        public string getName() => name;
    }
}
