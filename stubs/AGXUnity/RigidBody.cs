// Stand-in for AGXUnity.RigidBody: the native body, named after its GameObject (physics package stand-in).
namespace AGXUnity
{
    public class RigidBody : ScriptComponent
    {
        private agx.RigidBody native;

        public agx.RigidBody Native => native ??= new agx.RigidBody(name);

        public MassProperties MassProperties { get; } = new MassProperties();
    }
}
