// Stand-in for the vehicle physics package's input slots of data bus channel 0 (values ×10000 for axes).
namespace VehiclePhysics
{
    public static class InputData
    {
        public const int Steer = 0;
        public const int Throttle = 1;
        public const int Brake = 2;
        public const int Handbrake = 3;
        public const int Clutch = 4;
        public const int ManualGear = 5;
        public const int AutomaticGear = 6;
        public const int GearShift = 7;
        public const int FastRetarder = 8;
        public const int Key = 9;
        // The haul truck's names: service (rear) brake, retarder (front) brake and parking brake.
        public const int RearBrake = 4;
        public const int FrontBrake = 2;
        public const int Input19 = 3;
    }
}
