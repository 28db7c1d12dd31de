// Stand-in for the vehicle physics package's Steering block: keeps the steering input.
namespace VehiclePhysics
{
    public class Steering
    {
        public class Settings
        {
            public float maxSteerAngle = 35f;
        }

        public Settings settings = new Settings();
        public float steerInput;

        public void DoUpdate() { }
    }
}
