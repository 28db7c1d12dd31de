// Stand-in for the vehicle physics package's VPWheelCollider: a wheel of the vehicle; keeps its visual transform and the values set on it (no solver: it does not turn).
using UnityEngine;

namespace VehiclePhysics
{
    public class VPWheelCollider : MonoBehaviour
    {
        public Transform wheelTransform;
        public float radius = 0.5f;
        public float mass = 20f;
        public bool hidden;
        public bool canSleep;
        public float angularVelocity;
        public float runtimeExtraSuspensionForce;
    }
}
