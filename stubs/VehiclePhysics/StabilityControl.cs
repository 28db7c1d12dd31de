// Stand-in for the vehicle physics package's StabilityControl block: unless forced off, it engages while a
// grounded tyre of the vehicle slides (the slip the vehicle's wheels report), and then cuts the throttle.
namespace VehiclePhysics
{
    public class StabilityControl
    {
        public enum Override { None, ForceEnabled, ForceDisabled }

        public class Settings { }

        public Settings settings = new Settings();
        public Override escOverride;
        public bool sensorEngaged;

        public float ApplyAndGetThrottleFactor(VehicleBase vehicle, Brakes brakes, float steerAngle)
        {
            sensorEngaged = false;
            if (escOverride != Override.ForceDisabled)
                foreach (var wheel in vehicle.wheelState)
                    sensorEngaged |= wheel.grounded && wheel.combinedTireSlip > 0f;
            return sensorEngaged ? 0f : 1f;
        }
    }
}
