// Stand-in for the vehicle physics package's Retarder block: its number of levels.
namespace VehiclePhysics
{
    public class Retarder
    {
        public class Settings
        {
            public int levels;
        }

        public Settings settings = new Settings();
    }
}
