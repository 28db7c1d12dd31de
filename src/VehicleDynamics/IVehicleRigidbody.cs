namespace VehicleDynamics
{
    public interface IVehicleRigidbody
    {
        float SpeedInKilometersPerHour();
        float SpeedInMeterPerSecond();
    }
}
