namespace VehicleDynamics
{
    /// <summary>
    /// Key and engine states; OFF and START are the names the interior inputs use.
    /// </summary>
    public enum IgnitionState
    {
        Off,
        Accessory,
        On,
        Drive,
        Ignite,
        OFF = Off,
        START = Ignite
    }
}
