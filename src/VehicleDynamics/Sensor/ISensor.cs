namespace VehicleDynamics.Sensor
{
    public interface ISensor
    {
        void Sample();
    }
}
