// Stand-in for the vehicle physics package's SteeringAids: leaves the steering input as it is.
namespace VehiclePhysics
{
    public static class SteeringAids
    {
        public class Settings { }

        public static void Apply(VehicleBase vehicle, Steering.Settings steering, Settings settings, ref float steerInput) { }
    }
}
