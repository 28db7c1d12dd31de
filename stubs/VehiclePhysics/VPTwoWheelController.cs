// Stand-in for the vehicle physics package's VPTwoWheelController: the motorbike controller, with its gearbox and engine blocks, its balance settings and the plain longitudinal model of the vehicle controller stand-in.
using System;

namespace VehiclePhysics
{
    public class VPTwoWheelController : VPVehicleController
    {
        public float primaryTransmissionRatio = 2.5f;
        public float finalTransmissionRatio = 3f;
        public bool forceKeepVertical = true;
        public float equilibriumFactor = 1f;
        public bool autoEquilibrium = true;

        private readonly Engine engine = new Engine();

        public override object GetInternalObject(Type type) => type == typeof(Engine) ? engine : base.GetInternalObject(type);
    }
}
