using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's stored tuning values, handed to the factories with the parsed settings.
    /// </summary>
    [Serializable]
    public class SerializedSettings
    {
        /// <summary>
        /// The vehicle's speed limit, in km/h, above which the driver commits a speeding infraction.
        /// </summary>
        public int SpeedLimit;

        public EngineTempSettings engineTempSettings = new EngineTempSettings();

        public EnginePowerSettings enginePowerSettings = new EnginePowerSettings();

        public RpmSettings rpmSettings = new RpmSettings();

        public DashboardSettings.Settings DashboardSettings = new DashboardSettings.Settings();
    }
}
