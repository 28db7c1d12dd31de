namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// A vehicle's windshield, whose interior glass state can be set.
    /// </summary>
    public interface IWindshield
    {
        void SetInteriorGlassState(GLASS_STATE glassState);
    }
}
