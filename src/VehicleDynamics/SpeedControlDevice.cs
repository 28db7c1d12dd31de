namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's speed control device (cruise control or speed limiter): its modes and the
    /// states of the selected mode.
    /// </summary>
    public class SpeedControlDevice
    {
        public enum Mode
        {
            None,
            SpeedLimiter,
            CruiseControl
        }

        public enum Status
        {
            Deactive,
            Preselected,
            Active
        }
    }
}
