// Stand-in for the vehicle physics package's Differential block: its settings.
namespace VehiclePhysics
{
    public class Differential : Block
    {
        public enum Type { Open, Locked, Viscous }

        public class Settings
        {
            public float gearRatio = 4f;
            public Type type = Type.Open;
            public float preload;
            public float powerStiffness = 0.5f;
            public float coastStiffness = 0.5f;
        }

        public Settings settings = new Settings();
    }
}
