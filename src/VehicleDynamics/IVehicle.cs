using VehiclePhysics;
using VehicleDynamics.Components;

namespace VehicleDynamics
{
    /// <summary>
    /// A vehicle's dynamics: its physics controller, its rigidbody and wheels, and the lookup that
    /// every subsystem uses to reach another.
    /// </summary>
    public interface IVehicle
    {
        VehicleBase VehicleBase { get; }
        IVehicleRigidbody VehicleRigidbody { get; }
        IVehicleTransform VehicleTransform { get; }
        IWheels Wheels { get; }
        float TheoricalBrakingDistanceInMeters();
        T GetInteriorComponent<T>() where T : class;
    }
}
