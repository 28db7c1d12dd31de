// Stand-in for the vehicle physics package's VPWheelCollider: a wheel of the vehicle; keeps its visual transform.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPWheelCollider : MonoBehaviour
    {
        public Transform wheelTransform;
    }
}
