// Stand-in for the vehicle physics package's Differential block: its gear ratio.
namespace VehiclePhysics
{
    public class Differential
    {
        public class Settings
        {
            public float gearRatio = 4f;
        }

        public Settings settings = new Settings();
    }
}
