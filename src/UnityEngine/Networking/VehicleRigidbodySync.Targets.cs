/*
 * Adds to the rigidbody sync the client move callback and the target position, velocity, rotation
 * and angular velocity to sync toward. It also adds the previous position, rotation and velocity.
 */
namespace UnityEngine.Networking
{
    public partial class VehicleRigidbodySync
    {
        private ClientMoveCallback3D m_ClientMoveCallback3D;

        private Vector3 m_TargetSyncPosition;
        private Vector3 m_TargetSyncVelocity;
        private Quaternion m_TargetSyncRotation3D;
        private Vector3 m_TargetSyncAngularVelocity3D;

        protected Vector3 m_PrevPosition;
        protected Quaternion m_PrevRotation;
        protected Vector3 m_PrevVelocity;
    }
}
