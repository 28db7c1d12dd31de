// Stand-in for the vehicle physics package's StabilityControl block: never engages, leaves the throttle whole.
namespace VehiclePhysics
{
    public class StabilityControl
    {
        public enum Override { None, ForceEnabled, ForceDisabled }

        public class Settings { }

        public Settings settings = new Settings();
        public Override escOverride;
        public bool sensorEngaged;

        public float ApplyAndGetThrottleFactor(VehicleBase vehicle, Brakes brakes, float steerAngle) => 1f;
    }
}
