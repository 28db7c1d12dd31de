// Stand-in for the vehicle physics package's VehicleBase.WheelState: the per-wheel values the vehicle keeps.
namespace VehiclePhysics
{
    public abstract partial class VehicleBase
    {
        public class WheelState
        {
            public float steerAngle;
            public float angularVelocity;
            public bool grounded;
            public float normalizedLoad;
            public VPWheelCollider wheelCol;
            public GroundMaterialHit lastGroundHit;
            public GroundMaterial groundMaterial;
        }
    }
}
