// Stand-in for the vehicle physics package's AntiSpin block: never engages.
namespace VehiclePhysics
{
    public class AntiSpin
    {
        public enum Override { None, ForceEnabled, ForceDisabled }

        public class Settings { }

        public Settings settings = new Settings();
        public Override asrOverride;
        public bool sensorEngaged;

        public void Apply(VehicleBase vehicle, Brakes brakes, int leftWheelIndex, int rightWheelIndex) { }
    }
}
