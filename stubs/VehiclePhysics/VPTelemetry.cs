// Stand-in for the vehicle physics package's VPTelemetry component: the custom text other behaviours add to
// its display (nothing is drawn).
namespace VehiclePhysics
{
    public class VPTelemetry : VehicleBehaviour
    {
        public static string customData = "";
    }
}
