// Stand-in for the vehicle physics package's VPTrackedVehicleController: the tracked vehicle controller's track inputs; no solver.
namespace VehiclePhysics
{
    public class VPTrackedVehicleController : VehicleBase
    {
        public float leftTrackInput;
        public float rightTrackInput;
    }
}
