namespace VehicleDynamics
{
    /// <summary>
    /// An interior component that fetches the physics controller's internal objects once the
    /// controller is set.
    /// </summary>
    public interface IInternalObjectReliant
    {
        void GetInternalObject();
    }
}
