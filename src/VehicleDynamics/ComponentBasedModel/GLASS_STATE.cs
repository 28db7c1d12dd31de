namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// The state of the inside of the glass: clear, or fogged up (the shader's vaho).
    /// </summary>
    public enum GLASS_STATE
    {
        CLEAR,
        FOGGED
    }
}
