// Stand-in for the vehicle physics package's WheelHit: where a wheel touches the ground.
using UnityEngine;

namespace VehiclePhysics
{
    public class WheelHit
    {
        public Vector3 point;
        public Vector3 normal = Vector3.up;
        public Vector3 forwardDir = Vector3.forward;
        public Vector3 sidewaysDir = Vector3.right;
        public Collider collider;
    }
}
