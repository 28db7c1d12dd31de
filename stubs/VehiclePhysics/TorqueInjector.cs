// Stand-in for the vehicle physics package's TorqueInjector block: keeps the torque injected.
namespace VehiclePhysics
{
    public class TorqueInjector : Block
    {
        public float torque;
    }
}
