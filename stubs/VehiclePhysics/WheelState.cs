// Stand-in for the vehicle physics package's VehicleBase.WheelState: the per-wheel values the vehicle keeps, with the ground contact.
namespace VehiclePhysics
{
    public abstract partial class VehicleBase
    {
        public class WheelState
        {
            public float steerAngle;
            public float angularVelocity;
            public bool grounded;
            public WheelHit hit = new WheelHit();
            public GroundMaterial groundMaterial;
            public GroundMaterialHit lastGroundHit;
            public bool steerable;
            public VPWheelCollider wheelCol;
            public float normalizedLoad;
            public float suspensionCompression;
            public UnityEngine.Vector2 wheelVelocity;
            public UnityEngine.Vector2 tireSlip;
            public float combinedTireSlip;
            public UnityEngine.Vector2 localWheelVelocity;
            public float contactDepth;
        }
    }
}
