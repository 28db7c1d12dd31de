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
        public static int Float2ODBII(float value, float scale)
        {
            return (int)(value * scale);
        }
    }
}
