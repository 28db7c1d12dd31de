// Stand-in for the vehicle physics package's VPTrackedVehicleController: the tracked vehicle controller's track
// inputs; no solver.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    public class VPTrackedVehicleController : VehicleBase
    {
        [Range(-1f, 1f)] public float leftTrackInput;
        [Range(-1f, 1f)] public float rightTrackInput;
    }
}
