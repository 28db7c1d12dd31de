/*
 * Declares speed in km/h and m/s and events for processed collisions, raw collider hits and
 * triggers.
 */
namespace VehicleDynamics
{
    public interface IVehicleRigidbody
    {
        float SpeedInKilometersPerHour();
        float SpeedInMeterPerSecond();
        event System.Action<CollisionData> OnVehicleCollision;
        event System.Action<UnityEngine.Collider> OnVehicleRawCollision;
        event System.Action<UnityEngine.Collider> OnVehicleTrigger;
    }
}
