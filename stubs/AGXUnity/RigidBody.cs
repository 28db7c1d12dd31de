// Stand-in for AGXUnity.RigidBody: the native body, named after its GameObject, its mass and motion kind (physics package stand-in).
namespace AGXUnity
{
    public class RigidBody : ScriptComponent
    {
        private agx.RigidBody native;

        public agx.RigidBody Native => native ??= new agx.RigidBody(name);

        public MassProperties MassProperties { get; } = new MassProperties();

        public agx.RigidBody.MotionControl MotionControl { get; set; } = agx.RigidBody.MotionControl.DYNAMICS;
    }
}
