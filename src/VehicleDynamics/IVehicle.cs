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
        IWheels Wheels { get; }
        IVehicleTransform VehicleTransform { get; }
        float TheoricalBrakingDistanceInMeters();
        IVehicleSizeQuery VehicleSizeQuery { get; }
        T GetInteriorComponent<T>() where T : class;
    }
}
