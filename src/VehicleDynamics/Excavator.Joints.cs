/*
 * Adds the excavator's physics values for the swing, boom, arm and both bucket joints, the
 * sideshift's local rotation and the bucket's initial rotation.
 */
using UnityEngine;

namespace VehicleDynamics {
    public partial class Excavator
    {
        protected JointPhysicsValues SwingValues;
        protected JointPhysicsValues BoomValues;
        protected JointPhysicsValues ArmValues;
        protected JointPhysicsValues RearBucketValues;
        protected JointPhysicsValues FrontBucketValues;
        protected Quaternion _sideshiftLocalRotation;
        protected Quaternion initialBucketRotation;
    }
}
