// Stand-in for the vehicle physics package's data bus channel ids.
namespace VehiclePhysics
{
    public static class Channel
    {
        public const int Input = 0;
        public const int Vehicle = 1;
        public const int Simulation = 3;
        public const int Extended = 4;
    }
}
