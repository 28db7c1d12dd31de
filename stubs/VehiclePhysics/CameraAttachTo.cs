// Stand-in for the vehicle physics package's attached camera mode settings (the transform the camera rides on).
using UnityEngine;

namespace VehiclePhysics
{
    public class CameraAttachTo
    {
        public Transform attachTarget;
    }
}
