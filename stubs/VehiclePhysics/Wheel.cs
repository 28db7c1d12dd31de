// Stand-in for the vehicle physics package's Wheel block: the torques applied to one wheel and its tyre,
// radius and mass.
namespace VehiclePhysics
{
    public class Wheel : Block
    {
        public float brakeTorque;
        public TireFriction tireFriction;
        public float radius = 0.5f;
        public float mass = 20f;

        public void AddBrakeTorque(float torque) => brakeTorque += torque;
    }
}
