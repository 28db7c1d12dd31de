// Stand-in for the vehicle physics package's SynchronousDrive block (a drive held at a target rpm): keeps
// its settings.
namespace VehiclePhysics
{
    public class SynchronousDrive : Block
    {
        public float targetRpm;
        public float maxTorque;
        public float damping;
    }
}
