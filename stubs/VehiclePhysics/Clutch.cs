// Stand-in for the vehicle physics package's Clutch block: keeps its lock and inertia ratios.
namespace VehiclePhysics
{
    public class Clutch : Block
    {
        public float lockRatio = 1f;
        public float inertiaRatio = 1f;
    }
}
