namespace VehicleDynamics
{
    /// <summary>
    /// Marks a vehicle component.
    /// </summary>
    public interface IComponent
    {
    }
}
