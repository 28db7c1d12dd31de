// Stand-in for the vehicle physics package's camera controller component (inert: the engine renders nothing).
using UnityEngine;

namespace VehiclePhysics
{
    public class VPCameraController : MonoBehaviour
    {
        public Transform target;
        public CameraAttachTo driver = new CameraAttachTo();
    }
}
