// Stand-in for the vehicle physics package's Gearbox block: only its gearbox types.
namespace VehiclePhysics
{
    public class Gearbox
    {
        public enum Type { Manual, Automatic }
    }
}
