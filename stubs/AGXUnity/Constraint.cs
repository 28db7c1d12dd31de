// Stand-in for AGXUnity.Constraint: a joint whose controllers (target speed, lock, range) sit beside it.
// Each step of the simulation it moves: held where its enabled lock says, else at its enabled motor's
// target speed, within its range controller's range (a joint without one is unlimited); its current
// angle (a prismatic's position) and speed are where that leaves it. Its native joint is a prismatic or a
// hinge, as its type says (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public class Constraint : ScriptComponent
    {
        public enum ControllerType { Primary, Translational, Rotational }

        public string constraintType = "Hinge";
        private agx.Constraint native;
        private float angle;
        private float speed;

        [SerializeField] private AttachmentPair attachmentPair = new AttachmentPair();

        public AttachmentPair AttachmentPair => attachmentPair;

        public agx.Constraint Native => native ??= constraintType == "Prismatic" ? new agx.Prismatic() : (agx.Constraint)new agx.Hinge();

        public T GetController<T>(ControllerType type = ControllerType.Primary) where T : Component => GetComponent<T>();

        public float GetCurrentAngle(ControllerType type = ControllerType.Primary) => angle;

        public float GetCurrentSpeed(ControllerType type = ControllerType.Primary) => speed;

        /// <summary>
        /// One step of the simulation: the lock holds the joint at its position, the motor drives it
        /// at its target speed, the range stops it at its ends.
        /// </summary>
        internal void Step(float dt)
        {
            var jointLock = GetComponent<LockController>();
            var motor = GetComponent<TargetSpeedController>();
            var range = GetComponent<RangeController>();
            float next = jointLock != null && jointLock.Enable ? jointLock.Position : angle + (motor != null && motor.Enable ? motor.Speed : 0f) * dt;
            if (range != null) next = Mathf.Clamp(next, range.Range.Min, range.Range.Max);
            speed = dt > 0f ? (next - angle) / dt : 0f;
            angle = next;
        }
    }
}
