// Stand-in for the vehicle physics package's WheelState: the per-wheel values the vehicle keeps.
namespace VehiclePhysics
{
    public class WheelState
    {
        public float steerAngle;
        public float angularVelocity;
        public bool grounded;
    }
}
