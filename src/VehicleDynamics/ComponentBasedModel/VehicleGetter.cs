/*
 * At Init, finds a Vehicle through the children or the parents and returns it for any requested
 * type it can be cast to, or null otherwise.
 */
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    public class VehicleGetter : BaseVehicleComponent
    {
        private Vehicle vehicle;

        public override void Init()
        {
            vehicle = GetComponentInChildren<Vehicle>() ?? GetComponentInParent<Vehicle>();
        }

        public override T GetVehicleComponent<T>()
        {
            return vehicle as T;
        }
    }
}
