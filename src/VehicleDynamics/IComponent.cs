namespace VehicleDynamics
{
    /// <summary>
    /// Marks a vehicle part.
    /// </summary>
    public interface IComponent
    {
    }
}
