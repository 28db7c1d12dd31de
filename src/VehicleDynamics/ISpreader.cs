namespace VehicleDynamics
{
    /// <summary>
    /// A container spreader's controls.
    /// </summary>
    public interface ISpreader
    {
    }
}
