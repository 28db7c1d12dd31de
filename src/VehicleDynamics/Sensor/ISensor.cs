namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// A vehicle sensor: each sample reads the vehicle and updates the sensor's values.
    /// </summary>
    public interface ISensor
    {
        void Sample();
    }
}
