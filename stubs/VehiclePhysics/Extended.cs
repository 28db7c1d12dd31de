// Stand-in for the vehicle physics package's extended data channel ids: the starter, the engine's rpm, power and torque, the gear and the transmission's rpm.
namespace VehiclePhysics
{
    public static class Extended
    {
        public const int Starter = 0;
        public const int EngRpm = 1;
        public const int EngPwr = 2;
        public const int EngTrq = 3;
        public const int Gear = 4;
        public const int TransRpm = 5;
    }
}
