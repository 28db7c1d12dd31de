using VehicleDynamics;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The forklift user vehicle: an AGX vehicle whose model's animation handler gives the fork
    /// height.
    /// </summary>
    public class UserVehicleForklift : AlgoryxUserVehicle
    {
        public ForkliftAnimationHandler forkliftAnimationHandler => GetComponentInVehicle<ForkliftAnimationHandler>();
    }
}
