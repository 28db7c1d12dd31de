// Stand-in for agx.RigidBody of the native physics library: a named body with an id and its motion kind; it keeps the pose, velocities and enabled state set on it (engine stand-in).
namespace agx
{
    public class RigidBody
    {
        public enum MotionControl { STATIC, KINEMATICS, DYNAMICS }

        private readonly string name;
        private readonly Uuid uuid = new UuidGenerator().generate();
        private readonly PropertyContainer properties = new PropertyContainer();
        private bool enable = true;
        private Vec3 position = new Vec3(), velocity = new Vec3(), angularVelocity = new Vec3();
        private Quat rotation = new Quat(0, 0, 0, 1);
        private AffineMatrix4x4 transform;

        public RigidBody(string name) { this.name = name; }

        public Uuid getUuid() => uuid;

        public string getName() => name;

        public void setEnable(bool enable) => this.enable = enable;

        public void setPosition(Vec3 position) => this.position = position;

        public void setRotation(Quat rotation) => this.rotation = rotation;

        public void setTransform(AffineMatrix4x4 transform) => this.transform = transform;

        public void setVelocity(Vec3 velocity) => this.velocity = velocity;

        public void setAngularVelocity(Vec3 angularVelocity) => this.angularVelocity = angularVelocity;

        public PropertyContainer getPropertyContainer() => properties;
    }
}
