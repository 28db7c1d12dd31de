namespace VehicleDynamics
{
    /// <summary>
    /// A vehicle's snow plough: its type and its two blades.
    /// </summary>
    public interface ISnowPlow
    {
        SnowPlowType Type { get; }
        IBlade LeftBlade { get; }
        IBlade RightBlade { get; }
    }
}
