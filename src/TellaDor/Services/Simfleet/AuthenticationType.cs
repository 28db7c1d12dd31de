namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// How the licence server authenticated the simulator.
    /// </summary>
    public enum AuthenticationType
    {
        None
    }
}
