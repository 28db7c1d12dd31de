// Stand-in for AGXUnity.RigidBody: the native body, named after its GameObject, its mass and motion kind.
// Each step of the simulation a dynamic body rolls on the wheels joined to it (the hinges connected to it
// whose reference object is a cylinder): forward at their mean speed times their radius (physics package
// stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class RigidBody : ScriptComponent
    {
        private agx.RigidBody native;

        public agx.RigidBody Native => native ??= new agx.RigidBody(name);

        public MassProperties MassProperties { get; } = new MassProperties();

        public agx.RigidBody.MotionControl MotionControl { get; set; } = agx.RigidBody.MotionControl.DYNAMICS;

        internal void Step(float dt, Constraint[] constraints)
        {
            if (MotionControl != agx.RigidBody.MotionControl.DYNAMICS) return;
            float speed = 0f;
            int wheels = 0;
            foreach (var constraint in constraints)
            {
                var wheel = constraint.AttachmentPair.ReferenceObject != null ? constraint.AttachmentPair.ReferenceObject.GetComponent<Collide.Cylinder>() : null;
                if (constraint.AttachmentPair.ConnectedObject != gameObject || wheel == null) continue;
                speed += constraint.GetCurrentSpeed() * wheel.Radius;
                wheels++;
            }
            if (wheels > 0) transform.position += transform.forward * (speed / wheels * dt);
        }
    }
}
