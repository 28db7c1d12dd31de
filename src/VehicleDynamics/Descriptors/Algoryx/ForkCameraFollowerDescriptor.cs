using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
    /// <summary>
    /// The point on the forklift's fork that the driver's camera turns to once the fork is raised,
    /// and the environment camera that does so.
    /// </summary>
    public class ForkCameraFollowerDescriptor : MonoBehaviour
    {
        public Transform CameraTarget;
        public int FollowerCameraIndex = 1;
    }
}
