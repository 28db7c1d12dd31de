// Stand-in for the vehicle physics package's Brakes block: brake circuits and the brake and handbrake inputs; the pressure follows the larger input.
namespace VehiclePhysics
{
    public class Brakes
    {
        public enum BrakeCircuit { Front, Rear }
        public enum AbsOverride { None, ForceEnabled, ForceDisabled }

        public class Settings { }
        public class AbsSettings { }

        public Settings settings = new Settings();
        public AbsSettings absSettings = new AbsSettings();
        public AbsOverride absOverride;
        public float brakeInput;
        public float handbrakeInput;
        public float sensorBrakePressure;
        public bool sensorAbsEngaged;

        public void DoUpdate()
        {
            sensorBrakePressure = brakeInput > handbrakeInput ? brakeInput : handbrakeInput;
        }
    }
}
