// Stand-in for the vehicle physics package's Gear block: keeps its ratio.
namespace VehiclePhysics
{
    public class Gear : Block
    {
        public float ratio = 1f;
    }
}
