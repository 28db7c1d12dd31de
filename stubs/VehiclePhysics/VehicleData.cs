// Stand-in for the vehicle physics package's output slots of data bus channel 1 (values ×1000).
namespace VehiclePhysics
{
    public static class VehicleData
    {
        public const int Speed = 0;
        public const int EngineRpm = 1;
        public const int EngineStalled = 2;
        public const int EngineWorking = 3;
        public const int EngineLoad = 4;
        public const int EngineFuelRate = 5;
        public const int AbsEngaged = 6;
        public const int GearboxGear = 12;
        public const int GearboxMode = 13;
        public const int GearboxShifting = 14;
    }
}
