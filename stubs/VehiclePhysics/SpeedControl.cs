// Stand-in for the vehicle physics package's SpeedControl: the speed limiter and cruise control settings (limit and cruise speed in m/s; the controller stand-in honours them); the throttle is the driver's (input slot 1, ×10000).
namespace VehiclePhysics
{
    public static class SpeedControl
    {
        public class Settings
        {
            public bool speedLimiter;
            public float speedLimit;
            public bool cruiseControl;
            public float cruiseSpeed;
        }

        public static float GetThrottle(Settings settings, int[] inputData, int[] vehicleData, Gearbox.Type gearboxType) => inputData[InputData.Throttle] / 10000f;
    }
}
