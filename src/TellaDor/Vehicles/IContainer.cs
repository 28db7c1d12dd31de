namespace TellaDor.Vehicles
{
    /// <summary>
    /// The user vehicle as its behaviours see it: the components it holds, by contract.
    /// </summary>
    public interface IContainer
    {
        T GetVehicleComponent<T>() where T : class;
        T[] GetVehicleComponents<T>() where T : class;
    }
}
