/*
 * Adds the fork's accumulated translation, offset, YZ delta and initial rigidbody position.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public abstract partial class ForkBase
    {
        protected Vector3 _acumTranslation;
        protected Vector3 _forkOffset;
        protected Vector3 deltaYZ;
        protected Vector3 _initialRigidBodyPosition;
    }
}
