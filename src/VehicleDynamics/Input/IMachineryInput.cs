namespace VehicleDynamics.Input
{
    /// <summary>
    /// Marks the machinery input set.
    /// </summary>
    public interface IMachineryInput
    {
    }
}
