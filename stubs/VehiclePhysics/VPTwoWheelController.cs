// Stand-in for the vehicle physics package's VPTwoWheelController: the motorbike controller, with its balance settings and the plain longitudinal model of the vehicle controller stand-in.
namespace VehiclePhysics
{
    public class VPTwoWheelController : VPVehicleController
    {
        public float primaryTransmissionRatio = 2.5f;
        public float finalTransmissionRatio = 3f;
        public bool forceKeepVertical = true;
        public float equilibriumFactor = 1f;
        public bool autoEquilibrium = true;
    }
}
