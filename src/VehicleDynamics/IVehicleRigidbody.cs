namespace VehicleDynamics
{
    public interface IVehicleRigidbody
    {
        float SpeedInKilometersPerHour();
        float SpeedInMeterPerSecond();
        event System.Action<CollisionData> OnVehicleCollision;
    }
}
