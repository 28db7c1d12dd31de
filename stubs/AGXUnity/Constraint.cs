// Stand-in for AGXUnity.Constraint: a joint whose controllers (target speed, lock, range) sit beside it
// and keep what is set; with no solver it does not move: its current angle and speed stay 0. Its native
// joint is a prismatic or a hinge, as its type says (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class Constraint : ScriptComponent
    {
        public enum ControllerType { Primary, Translational, Rotational }

        public string constraintType = "Hinge";
        private agx.Constraint native;

        public AttachmentPair AttachmentPair { get; } = new AttachmentPair();

        public agx.Constraint Native => native ??= constraintType == "Prismatic" ? new agx.Prismatic() : (agx.Constraint)new agx.Hinge();

        public T GetController<T>(ControllerType type = ControllerType.Primary) where T : Component => GetComponent<T>();

        public float GetCurrentAngle(ControllerType type = ControllerType.Primary) => 0f;

        public float GetCurrentSpeed(ControllerType type = ControllerType.Primary) => 0f;
    }
}
