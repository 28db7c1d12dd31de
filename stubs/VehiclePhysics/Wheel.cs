// Stand-in for the vehicle physics package's Wheel block: the torques applied to one wheel.
namespace VehiclePhysics
{
    public class Wheel
    {
        public float driveTorque;
        public float brakeTorque;
    }
}
