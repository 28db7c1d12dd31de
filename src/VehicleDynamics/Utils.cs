namespace VehicleDynamics
{
    /// <summary>
    /// Conversions between the vehicle's float values and the data bus's scaled integers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The value scaled into a bus integer: 0.5 at scale 10000 is 5000.
        /// </summary>
        public static int Float2ODBII(this float value, float scale = 10000f)
        {
            return (int)(value * scale);
        }

        /// <summary>
        /// A bus integer back to its float: 5000 at scale 10000 is 0.5.
        /// </summary>
        public static float ODBII2Float(this int value, float scale)
        {
            return value / scale;
        }

        /// <summary>
        /// Whether the vehicle's engine works, as its physics controller reports it on the bus.
        /// </summary>
        public static bool IsEngineWorking(VehiclePhysics.VehicleBase vehicle)
        {
            return vehicle.data.Get(VehiclePhysics.Channel.Vehicle, VehiclePhysics.VehicleData.EngineWorking) != 0;
        }
    }
}
