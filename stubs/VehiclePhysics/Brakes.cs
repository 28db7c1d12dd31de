// Stand-in for the vehicle physics package's Brakes block: only the brake circuit of an axle.
namespace VehiclePhysics
{
    public class Brakes
    {
        public enum BrakeCircuit { Front, Rear }
    }
}
