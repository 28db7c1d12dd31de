// Stand-in for the vehicle physics package's SpeedControl: its limiter settings as set, no cruise control; the throttle is the driver's (input slot 1, ×10000).
namespace VehiclePhysics
{
    public static class SpeedControl
    {
        public class Settings
        {
            public bool speedLimiter;
            public float speedLimit;
        }

        public static float GetThrottle(Settings settings, int[] inputData, int[] vehicleData, Gearbox.Type gearboxType) => inputData[InputData.Throttle] / 10000f;
    }
}
