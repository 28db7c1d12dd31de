// Stand-in for the vehicle physics package's VPWheelCollider: a wheel of the vehicle; keeps its visual transform, radius, mass and contact and the values set on it; no suspension solver (it does not turn).
using UnityEngine;

namespace VehiclePhysics
{
    public class VPWheelCollider : MonoBehaviour
    {
        public Transform wheelTransform;
        public float radius = 0.35f;
        public float suspensionDistance = 0.2f;
        public bool hidden;
        public float mass = 20f;
        public bool canSleep;
        public float angularVelocity;
        public float runtimeExtraSuspensionForce;
        public WheelHit visualHit = new WheelHit();

        /// <summary>
        /// The velocity of a point of the vehicle's body along the ground plane, relative to the
        /// body touched (none moves here).
        /// </summary>
        public Vector3 GetTangentVelocity(Vector3 point, Vector3 normal, Rigidbody other)
        {
            var body = GetComponentInParent<Rigidbody>();
            Vector3 velocity = body != null ? body.velocity + Vector3.Cross(body.angularVelocity, point - body.worldCenterOfMass) : Vector3.zero;
            if (other != null) velocity -= other.velocity;
            return velocity - Vector3.Dot(velocity, normal) * normal;
        }
    }
}
